/*
 * Renders a Label into a ZPL print string once, in the constructor, and exposes it as text or
 * bytes. Lines are laid out top to bottom by a running vertical offset that each text and barcode
 * line advances. Text is cut to one row for its font size and barcodes are emitted as PDF417.
 * Lines with no value or an unknown type are skipped.
 */
using System.Text;
using Evsator.Native.Printing.Labels;

namespace Evsator.Native.Printing.Zebra
{
    public class ZebraLabel : IPrinterLabel
    {
        public const string STARTFILE = "^XA";
        public const string LABELTYPE = "^MMT";
        public const string LABELSHIFT = "^LS0";
        public const string PAPERWIDTH = "^PW830";
        public const string PRINTORIENTATION = "^POI";
        public const string LABELLENGTH = "^LL{0}";
        public const string PRINTQUANTITY = "^PQ{0},0,0,Y"; //(Quantity,Pause,Seperate,Replicate)
        public const string ENDFILE = "^XZ";
        public const string WRAPTEXT = "^FB200,3,,";
        public const string PDF417 = "^BY4,6^B7N,4,0,,,N";
        public const string DATAMATRIX = "^BXN,10,200";
        public const string CODE128 = "^BCN,80,";

        public const int LEFTMARGIN = 50;
        public const int TOPMARGIN = 70;
        public const int OFFSET = 80;
        public const int LINESPACE = 20;

        private readonly string _printString;
        /// <summary>
        /// The vertical position of the next field, starting at the top margin; it is advanced only
        /// while the constructor builds the string.
        /// </summary>
        private int _currentOffset = TOPMARGIN;

        public ZebraLabel(Label data)
        {
            var zplBuilder = new StringBuilder();
            zplBuilder.Append(STARTFILE);

            zplBuilder.Append(PRINTORIENTATION);
            zplBuilder.Append(LABELTYPE);
            zplBuilder.Append(LABELSHIFT);
            zplBuilder.Append(PAPERWIDTH);

            for (int i = 0; i < data.Lines.Length; i++)
            {
                LabelLine line = data.Lines[i];

                if (string.IsNullOrEmpty(line.Value)) continue;

          
                switch (line.Type)
                {
                    case "text":
                      
                        //Due to Zebra's Pitiful and complicated syntac.. the text will be truncated to 1 row.
                        var truncatedText = TruncateTextToSingleLine(line.Value, line.FontSize);
                        AppendText(zplBuilder, truncatedText, ZebraLabelFontSizeConverter.Convert(line.FontSize));
                        break;

                    case "barcode":
                        // Only index 0 counts as the first row, so a barcode that follows skipped
                        // empty lines still gets the extra gap above it.
                        AppendBarcode(zplBuilder, line.Value, i == 0);
                        break;

                }
            }

            // The quantity is fixed at one per format; more copies come from writing the bytes
            // repeatedly.
            zplBuilder.Append(string.Format(PRINTQUANTITY, 1));
            zplBuilder.Append(ENDFILE);

            _printString = zplBuilder.ToString();

        }

        private void AppendText(StringBuilder zplBuilder, string text,int fontSize)
        {
            // There are a few different dash characters and all of them seem to cause issues when printing.
            // Sigh.
            // I guess most printers can't handle these characters
            // So we convert them to the standard dash character.
            var updatedText = text
                .Replace("‒", "-") // figure dash
                .Replace("–", "-") // en dash
                .Replace("—", "-") // em dash
                .Replace("―", "-"); // horizontal bar


            // The offset moves down by 60 percent of the font height both before and after the
            // field. For Ten, with height 28, each step is 16, so a first text line starting at 70
            // is placed at 86 and leaves the next line at 102.
            _currentOffset += (int)(fontSize * 0.6); //leave a margin before the next line
            zplBuilder.Append(string.Format("^FT50,{0}^AC,{1}^FH\\^FD{2}^FS", _currentOffset, fontSize, updatedText));
            _currentOffset += (int)(fontSize * 0.6); //move the current line down the page
        }

        private string TruncateTextToSingleLine(string text, LabelFontSize fontSize)
        {
            
            int maxRowChars = GetMaxRowCharactersForDefaultFont(fontSize);
            int maxChars = System.Math.Min(text.Length, maxRowChars);
            // For example, a 40-character value at size Ten keeps only its first 31 characters;
            // shorter values are kept whole.
            return text.Substring(0, maxChars);
        }

        private int GetMaxRowCharactersForDefaultFont(LabelFontSize fontSize)
        {
            switch (fontSize)
            {
                case LabelFontSize.Eight: 
                    return 62;
                case LabelFontSize.Ten:
                case LabelFontSize.Twelve:
                    return 31;
                case LabelFontSize.Fourteen:
                case LabelFontSize.Sixteen:
                    return 20;
                case LabelFontSize.Eighteen:
                    return 15;
                default:
                    // Unknown sizes are not truncated.
                    return int.MaxValue;
            }
        }


        private void AppendBarcode(StringBuilder zplBuilder, string barcode, bool isFirstRow)
        {
           
            if (!isFirstRow)
            {
                // A barcode that is not the first line first moves down by the top margin of 70.
                _currentOffset += TOPMARGIN;
            }
            zplBuilder.Append(PDF417);
            
            // The field origin sits 20 below the offset, and the offset then advances by only 50.
            // A first-row barcode at 70 is placed at 90, and the next line starts at 120.
            zplBuilder.Append(string.Format("^FT50,{0}^FD{1}^FS", _currentOffset + LINESPACE, barcode));
            _currentOffset += LEFTMARGIN;
        }

        public byte[] ToBytes()
        {
            // Converts with Encoding.Default, so the bytes depend on the platform's default code
            // page.
            return Encoding.Default.GetBytes(ToString());
        }
      


        public override string ToString()
        {
            return _printString;
        }
    }
}
