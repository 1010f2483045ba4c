/*
 * Tells the page that a request could not be parsed by calling NativeBridge.onExecutionFailed with
 * handle '0' and the text 'Invalid parameters'. CommandRunner uses it for a bad name or handle
 * shape and for unreadable parameters.
 */
namespace Evsator.Native
{
    [Component(typeof(IInvalidParametersMessage))]
    public class InvalidParametersMessage : IInvalidParametersMessage
    {
        private readonly IWebBrowser _webBrowser;

        public InvalidParametersMessage(IWebBrowser webBrowser)
        {
            _webBrowser = webBrowser;
        }

        public void Send()
        {
            _webBrowser.SendJavascript("NativeBridge.onExecutionFailed('0', 'Invalid parameters');");
        }
    }
}
