/*
 * Controls the web browser view by running a JavaScript string in it and clearing its cache.
 */
namespace Evsator.Native
{
    public interface IWebBrowser
    {
        void SendJavascript(string jscript);
        void ClearCache();
    }
}
