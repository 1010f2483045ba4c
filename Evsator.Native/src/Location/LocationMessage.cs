/*
 * Holds one location reading and pushes it to the web page by serializing itself to JSON and
 * running a script that publishes an onLocationChanged event through NativeBridge.
 */
namespace Evsator.Native.Location
{
    [Component(typeof(ILocationMessage))]
    public class LocationMessage : ILocationMessage
    {
        private readonly IWebBrowser _webBrowser;
        private readonly IJsonSerializer _jsonSerializer;

        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public double Error { get; set; }
        public double? Speed { get; set; }
        public double? Bearing { get; set; }
        public double? Altitude { get; set; }

        public LocationMessage(IWebBrowser webBrowser, IJsonSerializer jsonSerializer)
        {
            _webBrowser = webBrowser;
            _jsonSerializer = jsonSerializer;
        }

        public virtual void Send()
        {
            // The JSON is built from the object at the moment of the call, so the properties must
            // be set before Send is called.
            _webBrowser.SendJavascript("NativeBridge.publish('onLocationChanged', " + _jsonSerializer.Serialize(this) + ");");
        }
    }
}
