/*
 * Reports a finished command to the page by calling NativeBridge.onExecutionSuccess through the
 * browser's JavaScript channel, passing the command's handle and its state serialized as JSON.
 */
namespace Evsator.Native
{
    [Component(typeof(ICommandCompleteMessage))]
    public class CommandCompleteMessage : ICommandCompleteMessage
    {
        private readonly IWebBrowser _webBrowser;
        private readonly IJsonSerializer _jsonSerializer;

        public CommandCompleteMessage(IWebBrowser webBrowser, IJsonSerializer jsonSerializer)
        {
            _webBrowser = webBrowser;
            _jsonSerializer = jsonSerializer;
        }

        public void Send(string handle, object state)
        {
            // A null state is sent as the JavaScript literal null and never reaches the
            // serializer. Any other state is embedded as JsonSerializer output, which writes its
            // strings in single quotes.
            var serializedState = state != null ? _jsonSerializer.Serialize(state) : "null";
            var javascript = "NativeBridge.onExecutionSuccess('" + handle + "', " + serializedState + ");";
            _webBrowser.SendJavascript(javascript);
        }
    }
}
