/*
 * Sends a BarcodeMessage outcome onward; BarcodeMessageSender publishes it to the page.
 */
namespace Evsator.Native.Barcode
{
    public interface IBarcodeMessageSender
    {
        void Send(BarcodeMessage message);
    }
}
