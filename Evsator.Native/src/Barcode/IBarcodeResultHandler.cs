/*
 * Filters a ZXing decode result, returning the text to accept or null to ignore it.
 */
using ZXing;

namespace Evsator.Native.Barcode
{
    public interface IBarcodeResultHandler
    {
        string HandleResult(Result result);
    }
}
