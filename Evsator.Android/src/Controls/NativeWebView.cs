using System;
using Android.Content;
using Android.Webkit;
using Evsator.Native;

namespace Evsator.Controls
{
    /// <summary>
    /// The page's web view: JavaScript and DOM storage are on, and its client turns navigations to
    /// the bridge scheme into commands.
    /// </summary>
    public class NativeWebView : WebView
    {
        public NativeWebView(Context context) : base(context)
        {
            Settings.JavaScriptEnabled = true;
            Settings.DomStorageEnabled = true;
            SetWebViewClient(new BridgeWebViewClient());
        }

        private class BridgeWebViewClient : WebViewClient
        {
            private const string BridgeScheme = "evsator:";

            /// <summary>
            /// A bridge request runs in the background and is never loaded; any other url loads.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                if (!url.StartsWith(BridgeScheme, StringComparison.Ordinal))
                {
                    return false;
                }

                var commandRunner = NativeApplication.Current.Resolve<ICommandRunner>();
                NativeApplication.Current.Resolve<ITaskRunner>().RunTaskInBackground(commandRunner.ExecuteAsync, url);
                return true;
            }
        }
    }
}
