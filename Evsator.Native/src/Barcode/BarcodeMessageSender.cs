/*
 * Delivers a BarcodeMessage to the page by serializing it to JSON and running a script that
 * publishes it on the onBarcodeRead channel of NativeBridge.
 */
namespace Evsator.Native.Barcode
{
    [Component(typeof(IBarcodeMessageSender))]
    public class BarcodeMessageSender : IBarcodeMessageSender
    {
        private readonly IWebBrowser _webBrowser;
        private readonly IJsonSerializer _jsonSerializer;

        public BarcodeMessageSender(IWebBrowser webBrowser, IJsonSerializer jsonSerializer)
        {
            _webBrowser = webBrowser;
            _jsonSerializer = jsonSerializer;
        }

        public virtual void Send(BarcodeMessage message)
        {
            string data = _jsonSerializer.Serialize(message);

            // The JSON text is spliced straight into the script as the second argument, so it must
            // form a valid JavaScript object literal.
            _webBrowser.SendJavascript("NativeBridge.publish('onBarcodeRead', " + data + ");");
        }
    }
}
