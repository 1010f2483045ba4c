/*
 * Confirms barcode decodes by counting how often each text has been seen and returning a text only
 * once its count reaches ReadsRequired. The counts last for the handler's lifetime and are never
 * reset, so every later read of a confirmed text is also returned.
 */
using System.Collections.Generic;
using ZXing;

namespace Evsator.Native.Barcode
{
    [Component(typeof(IBarcodeResultHandler))]
    public class BarcodeResultHandler : IBarcodeResultHandler
    {
        private readonly Dictionary<string, int> _reads;
        private const int ReadsRequired = 2;

        public BarcodeResultHandler()
        {
            _reads = new Dictionary<string, int>();
        }

        public string HandleResult(Result result)
        {
            if (result == null || string.IsNullOrEmpty(result.Text))
            {
                return null;
            }

            if (!_reads.ContainsKey(result.Text))
            {
                _reads.Add(result.Text, 1);
            }
            else
            {
                _reads[result.Text]++;
            }
            
            // For example, the first decode of "ABC" sets its count to 1 and yields null, and the
            // second raises it to 2 and returns "ABC".
            if (_reads[result.Text] >= ReadsRequired)
            {
                return result.Text;
            }

            return null;
        }
    }
}
