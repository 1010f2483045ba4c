/*
 * Runs JavaScript in, and clears the cache of, the current web view, posting each call to the UI
 * thread of AppInfo.CurrentActivity; with no activity or web view set, the call does nothing.
 */
using Evsator.Native;

namespace Evsator.Native
{

    [Component(typeof(IWebBrowser))]
    public class WebBrowser : IWebBrowser
	{
		public void SendJavascript(string jscript)
		{
			try
			{
				AppInfo.CurrentActivity?.RunOnUiThread(() =>
					AppInfo.CurrentWebView?.EvaluateJavascript(jscript, null));
			}
			catch
			{
				// ignored
			}
		}

		public void ClearCache()
		{
			AppInfo.CurrentActivity?.RunOnUiThread(() => AppInfo.CurrentWebView?.ClearCache(true));
		}
	}
}
