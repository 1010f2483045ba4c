/*
 * Opens and closes the connection to a barcode scanning device.
 */
namespace Evsator.Native.Barcode
{
    public interface IBarcodeScanner
    {
        void Connect();
        void Shutdown();
    }
}
