/*
 * Lists label font sizes; each value equals the number in its name, from 8 to 18.
 */
namespace Evsator.Native.Printing.Labels
{
    public enum LabelFontSize
    {
        Eight = 8,
        Ten = 10,
        Twelve = 12,
        Fourteen = 14,
        Sixteen = 16,
        Eighteen = 18
    }
}
