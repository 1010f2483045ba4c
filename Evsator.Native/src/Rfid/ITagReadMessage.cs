/*
 * Sends a batch of RFID tag read data items in one call.
 */
using System.Collections.Generic;

namespace Evsator.Native.Rfid
{
    public interface ITagReadMessage
    {
        void Send(IEnumerable<TagReadMessageData> data);
    }
}
