/*
 * Processes RFID reader message text against a set of tag filters that can be set separately.
 */
namespace Evsator.Native.Rfid.RFCode
{
    public interface IMessageProcessor
    {
        void SetRfidTagFilters(string[] rfidTagFilters);
        void ProcessMessage(string messageData);
    }
}
