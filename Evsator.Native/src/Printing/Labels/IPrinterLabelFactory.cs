/*
 * Builds an IPrinterLabel from a Label template.
 */
namespace Evsator.Native.Printing.Labels
{
    public interface IPrinterLabelFactory
    {
        IPrinterLabel GetPrinterLabel(Label labelTemplate);
    }
}
