/*
 * One label line: its kind, its text, and a font size that defaults to Ten.
 */
namespace Evsator.Native.Printing.Labels
{
    public class LabelLine
    {
        public LabelFontSize FontSize { get; set; } = LabelFontSize.Ten;
        public string Type { get; set; }
        public string Value { get; set; }

    }
}
