// Stand-in for Android.Views, Android.Widget, Android.Graphics and Android.Webkit (Mono.Android):
// views inflated from the app's layouts, toasts, typefaces from assets, and the web view, which
// prints what it loads and evaluates and hands navigations to its client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Host;
using Android.Views;
using Android.Widget;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        public int Id { get; set; }
        public View FindViewById(int id) => AndroidHost.Descendants(this).FirstOrDefault(v => v.Id == id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        /// <summary>
        /// Does nothing in this stub, unlike Android, which sets the view's background to the given
        /// color.
        /// </summary>
        public void SetBackgroundColor(Color color) { }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child) => Children.Add(child);

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { }
        }
    }

    [Flags]
    public enum GravityFlags
    {
        FillHorizontal = 7,
        Top = 48
    }

    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context _context;

        internal LayoutInflater(Context context) => _context = context;

        public View Inflate(int resource, ViewGroup root)
        {
            var name = AndroidHost.ResourceName("Layout", resource);
            var view = Create(XDocument.Load(AndroidHost.ResourcePath("layout", name + ".xml")).Root);
            if (root == null) return view;
            root.AddView(view);
            return root;
        }

        private View Create(XElement element)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var type = typeof(View).Assembly.GetTypes().FirstOrDefault(t => t.Name == element.Name.LocalName && typeof(View).IsAssignableFrom(t))
                       ?? (element.HasElements ? typeof(FrameLayout) : typeof(View));
            var view = (View)Activator.CreateInstance(type, _context);
            var id = (string)element.Attribute(android + "id");
            if (id != null) view.Id = AndroidHost.ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            if (view is TextView textView) textView.Text = (string)element.Attribute(android + "text");
            foreach (var child in element.Elements()) ((ViewGroup)view).AddView(Create(child));
            return view;
        }
    }
}

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public bool Clickable { get; set; }
        /// <summary>
        /// Nothing in this stub raises Click, whereas Android raises it when the clickable view is
        /// tapped.
        /// </summary>
        public event EventHandler Click;

        public void SetTypeface(Typeface typeface, TypefaceStyle style) { }
    }

    public enum ToastLength
    {
        Short = 0
    }

    public class Toast : Java.Lang.Object
    {
        public Toast(Context context) { }

        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }

        /// <summary>
        /// Shows the text of the toast's view: that of its last text view, the message beside the
        /// icon.
        /// </summary>
        public void Show() => AndroidHost.Print("toast " + AndroidHost.Escape(AndroidHost.Descendants(View).OfType<TextView>().LastOrDefault()?.Text));
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public int Argb;

        /// <summary>
        /// Here an alpha given in an eight-digit #AARRGGBB string is overwritten with FF, and color
        /// names throw, whereas Android keeps the given alpha and accepts names such as red.
        /// </summary>
        public static Color ParseColor(string colorString) => new Color { Argb = unchecked((int)(0xFF000000 | Convert.ToUInt32(colorString.TrimStart('#'), 16))) };
    }

    public enum TypefaceStyle
    {
        Normal = 0
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface CreateFromAsset(AssetManager manager, string path)
        {
            manager.Open(path).Dispose();
            return new Typeface();
        }
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }

    public class WebView : ViewGroup
    {
        private readonly List<string> _history = new List<string>();
        private WebViewClient _client;

        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url => _history.LastOrDefault();

        public static void SetWebContentsDebuggingEnabled(bool enabled) { }

        public void SetWebViewClient(WebViewClient client) => _client = client;

        public void LoadUrl(string url)
        {
            _history.Add(url);
            AndroidHost.Print("load " + url);
        }

        /// <summary>
        /// The script is only printed here and resultCallback is never called, whereas Android runs
        /// the script and passes its result to the callback.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => AndroidHost.Print("js " + script);

        public void ClearCache(bool includeDiskFiles) => AndroidHost.Print("webview cache cleared");

        public bool CanGoBack() => _history.Count > 1;

        public void GoBack()
        {
            if (!CanGoBack()) return;
            _history.RemoveAt(_history.Count - 1);
            AndroidHost.Print("load " + Url);
        }

        internal void Navigate(string url)
        {
            if (_client != null && _client.ShouldOverrideUrlLoading(this, url)) return;
            LoadUrl(url);
        }
    }
}
