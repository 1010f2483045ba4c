/*
 * Lists label dimensions: four by two, four by four and four by six.
 */
namespace Evsator.Native.Printing.Labels
{
    public enum LabelSize
    {
        FourByTwo,
        FourByFour,
        FourBySix
    }
}
