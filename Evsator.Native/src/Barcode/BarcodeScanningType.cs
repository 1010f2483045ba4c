/*
 * Distinguishes reading one barcode from reading barcodes continuously; Single is zero.
 */
namespace Evsator.Native.Barcode
{
    public enum BarcodeScanningType
    {
        Single = 0,
        Continuous
    }
}
