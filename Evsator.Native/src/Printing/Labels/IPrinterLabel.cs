/*
 * Renders a printer label into a byte array.
 */
namespace Evsator.Native.Printing.Labels
{
    public interface IPrinterLabel
    {
        byte[] ToBytes();
    }
}
