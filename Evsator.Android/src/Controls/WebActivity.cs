using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Evsator.AndroidResource;
using Evsator.Native;

namespace Evsator.Controls
{
    /// <summary>
    /// A screen that shows one page in a NativeWebView. The activity in front is the current one,
    /// so AppInfo's activity and web view are set on create and again on every resume.
    /// </summary>
    public abstract class WebActivity : Activity
    {
        public abstract string Url { get; }

        public NativeWebView WebView { get; private set; }

        /// <summary>
        /// Raised with every result an activity started from this one hands back.
        /// </summary>
        public event EventHandler<ActivityResultArgs> ActivityResultComplete;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(NativeApplication.Current.Resolve<IResourceLayout>().Web);
            var frameLayout = FindViewById<FrameLayout>(NativeApplication.Current.Resolve<IResourceId>().FrameLayout);
            WebView = new NativeWebView(this);
            frameLayout.AddView(WebView);
            SetCurrent();

            OnWebviewCreated(WebView);
            WebView.LoadUrl(Url);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetCurrent();
        }

        protected virtual void OnWebviewCreated(NativeWebView webview)
        {
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ActivityResultComplete?.Invoke(this, new ActivityResultArgs(requestCode, resultCode, data));
        }

        private void SetCurrent()
        {
            AppInfo.CurrentActivity = this;
            AppInfo.CurrentWebView = WebView;
        }
    }
}
