/*
 * Maps a LabelFontSize to the font height used in the ZPL text field, and ZebraLabel also uses
 * that height to space lines. Unknown sizes fall back to 18, the same as Eight.
 */
using Evsator.Native.Printing.Labels;

namespace Evsator.Native.Printing.Zebra
{
    public class ZebraLabelFontSizeConverter
    {
        public static int Convert(LabelFontSize labelFontSize)
        {
            switch (labelFontSize)
            {
                case LabelFontSize.Eight:
                    return 18;
                case LabelFontSize.Ten:
                    return 28;
                case LabelFontSize.Twelve:
                    return 34;
                case LabelFontSize.Fourteen:
                    return 39;
                case LabelFontSize.Sixteen:
                    return 45;
                case LabelFontSize.Eighteen:
                    return 63;
                default:
                    return 18;
            }
        }
    }
}
