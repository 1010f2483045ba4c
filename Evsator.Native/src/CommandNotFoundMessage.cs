/*
 * Tells the page that no command matched a request by calling NativeBridge.onExecutionFailed with
 * the fixed handle '0' instead of a command's handle.
 */
namespace Evsator.Native
{
    [Component(typeof(ICommandNotFoundMessage))]
    public class CommandNotFoundMessage : ICommandNotFoundMessage
    {
        private readonly IWebBrowser _webBrowser;

        public CommandNotFoundMessage(IWebBrowser webBrowser)
        {
            _webBrowser = webBrowser;
        }

        public void Send()
        {
            _webBrowser.SendJavascript("NativeBridge.onExecutionFailed('0', 'Command not found');");
        }
    }
}
