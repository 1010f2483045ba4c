/*
 * Opens and closes the RFID reader connection and reports the connected reader's type.
 */
namespace Evsator.Native.Rfid
{
    public interface IRfidReaderConnectionService
    {
        void InitiateReaderConnection(bool isIos);
        void CloseReaderConnection();
        string ConnectedReaderType { get; }
    }
}
