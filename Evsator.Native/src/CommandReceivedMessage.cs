/*
 * Acknowledges that a request reached the native side by logging a line to the page console and
 * then calling NativeBridge.onMessageReceived. CommandRunner sends this before it checks the
 * request.
 */
namespace Evsator.Native
{
    [Component(typeof(ICommandReceivedMessage))]
    public class CommandReceivedMessage : ICommandReceivedMessage
    {
        private readonly IWebBrowser _webBrowser;
        private readonly IConsoleLogger _consoleLogger;

        public CommandReceivedMessage(IWebBrowser webBrowser, IConsoleLogger consoleLogger)
        {
            _webBrowser = webBrowser;
            _consoleLogger = consoleLogger;
        }

        public void Send()
        {
            _consoleLogger.Log("Message has been received");
            _webBrowser.SendJavascript("NativeBridge.onMessageReceived();");
        }
    }
}
