/*
 * Maps a LabelSize to a fixed integer for each of the three supported sizes; any other value gets
 * the same result as FourByTwo.
 */
using Evsator.Native.Printing.Labels;

namespace Evsator.Native.Printing.Zebra
{
    public static class ZebraLabelSizeConverter
    {
        public static int Convert(LabelSize labelSize)
        {
            switch (labelSize)
            {
                case LabelSize.FourByTwo:
                    return 406;

                case LabelSize.FourByFour:
                    return 812;

                case LabelSize.FourBySix:
                    return 1218;

                default:
                    return 406;
            }
        }
    }
}
