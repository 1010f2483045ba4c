/*
 * Tells the page that a request arrived null or empty by calling NativeBridge.onExecutionFailed
 * with handle '0' and the text 'Invalid request'.
 */
namespace Evsator.Native
{
    [Component(typeof(IInvalidRequestMessage))]
    public class InvalidRequestMessage : IInvalidRequestMessage
    {
        private readonly IWebBrowser _webBrowser;

        public InvalidRequestMessage(IWebBrowser webBrowser)
        {
            _webBrowser = webBrowser;
        }

        public void Send()
        {
            _webBrowser.SendJavascript("NativeBridge.onExecutionFailed('0', 'Invalid request');");
        }
    }
}
