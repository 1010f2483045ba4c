/*
 * Supplies the ZebraLabel rendering of a label template, which builds its full print string at
 * creation time.
 */
using Evsator.Native.Printing.Labels;

namespace Evsator.Native.Printing.Zebra
{
    [Component(typeof(IPrinterLabelFactory))]
    public class ZebraPrinterLabelFactory : IPrinterLabelFactory
    {
        public IPrinterLabel GetPrinterLabel(Label labelTemplate)
        {
            return new ZebraLabel(labelTemplate);
            
        }
    }
}
