/*
 * Carries the outcome of a barcode read to the web page. The private constructor forces callers to
 * use the three factory methods, which mark success, cancellation or failure. Barcode and Message
 * start as empty strings.
 */
namespace Evsator.Native.Barcode
{
    public class BarcodeMessage
    {
        public string Barcode { get; private set; } = string.Empty;
        public string Message { get; private set; } = string.Empty;
        public bool IsSuccessful { get; private set; }
        public bool IsCancelled { get; private set; }

        private BarcodeMessage()
        {
        }

        public static BarcodeMessage CreateSuccessResponse(string barcodeValue)
        {
            return new BarcodeMessage
            {
                Barcode = barcodeValue,
                IsSuccessful = true
            };
        }

        /// <summary>
        /// A cancellation is flagged as successful, so consumers must check IsCancelled before
        /// trusting Barcode, which stays empty.
        /// </summary>
        public static BarcodeMessage CreateCancelledResponse()
        {
            return new BarcodeMessage
            {
                IsCancelled = true,
                IsSuccessful = true
            };
        }

        /// <summary>
        /// IsSuccessful and IsCancelled both stay false.
        /// </summary>
        public static BarcodeMessage CreateFailureResponse(string errorMessage)
        {
            return new BarcodeMessage
            {
                Message = errorMessage
            };
        }
    }
}
