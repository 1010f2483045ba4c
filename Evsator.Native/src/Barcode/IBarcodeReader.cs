/*
 * Starts a barcode read for any code, or for one of the given values.
 */
namespace Evsator.Native.Barcode
{
    public interface IBarcodeReader
    {
        void ReadOne();
        void ReadForResult(string[] possibleResults);
    }
}
