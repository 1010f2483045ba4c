/*
 * Publishes tag reads to the page by running NativeBridge.publish('onTagRead', ...) with the reads
 * serialized as JSON.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evsator.Native.Rfid
{
    [Component(typeof(ITagReadMessage))]
    public class TagReadMessage : ITagReadMessage
    {
        private readonly IWebBrowser _webBrowser;
        private readonly IJsonSerializer _jsonSerializer;


        public TagReadMessage(IWebBrowser webBrowser, IJsonSerializer jsonSerializer)
        {
            _webBrowser = webBrowser;
            _jsonSerializer = jsonSerializer;
        }


        public void Send(IEnumerable<TagReadMessageData> data)
        {
            // Null or empty input sends no script, so the page never receives an empty batch.
            if (data == null || !data.Any())
            {
                return;
            }

            // The data is serialized here, before Send returns, so PassiveReader can clear its
            // cache right afterwards.
            var script = $"NativeBridge.publish('onTagRead', {_jsonSerializer.Serialize(data)});";
            
            _webBrowser.SendJavascript(script);
        }
    }
}
