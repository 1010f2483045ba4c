/*
 * A printable label as an ordered array of lines, laid out top to bottom when rendered.
 */
namespace Evsator.Native.Printing.Labels
{
    public class Label
    {
        public LabelLine[] Lines { get; set; }
    }
}
