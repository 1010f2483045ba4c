// Stand-in for Android.App (Mono.Android): activities run by the host's activity manager, the
// application context, alert dialogs, the action bar and the framework's dialog theme id.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        private LayoutInflater _layoutInflater;
        internal Activity Caller;
        internal int RequestCode;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal bool Resumed;
        internal View ContentView;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        /// <summary>
        /// This stub always gives a new ActionBar. Android gives null when the activity's theme has
        /// no action bar.
        /// </summary>
        public ActionBar ActionBar { get; } = new ActionBar();
        public LayoutInflater LayoutInflater => _layoutInflater ?? (_layoutInflater = new LayoutInflater(this));

        internal void Create() => OnCreate(null);

        internal void Resume()
        {
            if (Resumed) return;
            Resumed = true;
            OnResume();
        }

        internal void Pause()
        {
            if (!Resumed) return;
            Resumed = false;
            OnPause();
        }

        internal void ActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        public void SetContentView(int layoutResId) => ContentView = LayoutInflater.Inflate(layoutResId, null);
        public View FindViewById(int id) => AndroidHost.Descendants(ContentView).FirstOrDefault(v => v.Id == id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            AndroidHost.Post(() => AndroidHost.Finish(this));
        }

        public void FinishAffinity()
        {
            foreach (var activity in AndroidHost.Activities.AsEnumerable().Reverse().ToArray()) activity.Finish();
        }

        public void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.Post(() => AndroidHost.Start(this, intent, requestCode));

        public void RunOnUiThread(Action action)
        {
            if (AndroidHost.IsMainThread) action();
            else AndroidHost.Post(action);
        }

        public bool ShouldShowRequestPermissionRationale(string permission) => AndroidHost.Denials.TryGetValue(permission, out var count) && count == 1;

        public void RequestPermissions(string[] permissions, int requestCode) => AndroidHost.RequestPermissions(this, permissions, requestCode);
    }

    public enum ActionBarDisplayOptions
    {
        ShowCustom = 16
    }

    public class ActionBar
    {
        public ActionBarDisplayOptions DisplayOptions { get; set; }
        /// <summary>
        /// Does nothing in this stub. Android shows the view in the action bar when DisplayOptions
        /// include ShowCustom.
        /// </summary>
        public void SetCustomView(View view, LayoutParams layoutParams) { }

        public class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        internal string Title;
        internal string Message;
        internal string[] Items = new string[0];
        internal EventHandler<DialogClickEventArgs> ItemClick;
        internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Click)> Buttons = new List<(string, int, EventHandler<DialogClickEventArgs>)>();

        /// <summary>
        /// Prints one console line and marks this dialog as the open one. Android draws a dialog
        /// window instead.
        /// </summary>
        public void Show()
        {
            var line = "dialog " + Title + ":";
            if (!string.IsNullOrEmpty(Message)) line += " " + Message;
            if (Items.Length > 0) line += " [" + string.Join(", ", Items) + "]";
            if (Buttons.Count > 0) line += " (" + string.Join(", ", Buttons.Select(b => b.Text)) + ")";
            AndroidHost.Print(line);
            AndroidHost.OpenDialog = this;
        }

        public void Dismiss()
        {
            if (AndroidHost.OpenDialog == this) AndroidHost.OpenDialog = null;
        }

        internal void Tap(string text)
        {
            var item = Array.IndexOf(Items, text);
            var button = Buttons.FirstOrDefault(b => b.Text == text);
            if (item < 0 && button.Text == null) return;
            Dismiss();
            if (item >= 0) ItemClick?.Invoke(this, new DialogClickEventArgs(item));
            else button.Click?.Invoke(this, new DialogClickEventArgs(button.Which));
        }

        public class Builder : Java.Lang.Object
        {
            private readonly AlertDialog _dialog = new AlertDialog();

            /// <summary>
            /// Both arguments are ignored, so no theme applies. Android builds the dialog with the
            /// given context and theme.
            /// </summary>
            public Builder(Context context, int themeResId) { }

            public Builder SetTitle(string title) { _dialog.Title = title; return this; }
            public Builder SetMessage(string message) { _dialog.Message = message; return this; }
            /// <summary>
            /// Ignored in this stub. In Android, a dialog made not cancelable can't be closed with
            /// Back or with a tap outside it.
            /// </summary>
            public Builder SetCancelable(bool cancelable) => this;

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Items = items;
                _dialog.ItemClick = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Buttons.Add((text, -2, handler));
                return this;
            }

            public AlertDialog Show()
            {
                _dialog.Show();
                return _dialog;
            }
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Style
        {
            public const int ThemeMaterialLightDialogAlert = 16974394;
        }
    }
}
