/*
 * Publishes package download progress to the web page as an onPackageDownloadProgress event.
 */
namespace Evsator.Native.Packaging
{
    [Component(typeof(IDownloadProgressMessage))]
    public class DownloadProgressMessage : IDownloadProgressMessage
    {
        private readonly IWebBrowser _webBrowser;

        public DownloadProgressMessage(IWebBrowser webBrowser)
        {
            _webBrowser = webBrowser;
        }

        public void Send(double progress)
        {
            // Values outside 0 to 100 are dropped silently; the doubled braces in the format
            // string produce literal braces around the value.
            if (progress < 0 || progress > 100)
            {
                return;
            }

            _webBrowser.SendJavascript(
                string.Format("NativeBridge.publish('onPackageDownloadProgress', {{ value: {0} }});", progress));
        }
    }
}
