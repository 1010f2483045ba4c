using Android.App;
using Android.Content;
using Evsator.Activities;
using Evsator.Controls;

namespace Evsator.Native.Barcode
{
    /// <summary>
    /// Opens a scan screen for a result from the current page's activity, and sends what it
    /// returns to the page as an 'onBarcodeRead' event.
    /// </summary>
    [Component(typeof(IBarcodeReader))]
    public class BarcodeReader : IBarcodeReader
    {
        private const int ReadBarcodeRequestCode = 3;
        private readonly IBarcodeMessageSender _barcodeMessageSender;
        private WebActivity _currentActivity;

        public BarcodeReader(IBarcodeMessageSender barcodeMessageSender)
        {
            _barcodeMessageSender = barcodeMessageSender;
        }

        public void ReadOne()
        {
            StartBarcodeReadActivity(new Intent(AppInfo.CurrentActivity, typeof(SingleBarcodeReadActivity)));
        }

        public void ReadForResult(string[] possibleResults)
        {
            var intent = new Intent(AppInfo.CurrentActivity, typeof(ContinuousBarcodeReadActivity));
            intent.PutExtra("Target_Barcode_List", possibleResults);
            StartBarcodeReadActivity(intent);
        }

        private void StartBarcodeReadActivity(Intent intent)
        {
            // Subscribed before the start, so the result cannot come back unheard.
            _currentActivity = AppInfo.CurrentActivity;
            _currentActivity.ActivityResultComplete += OnBarcodeReadComplete;
            _currentActivity.StartActivityForResult(intent, ReadBarcodeRequestCode);
        }

        internal void OnBarcodeReadComplete(object sender, ActivityResultArgs e)
        {
            if (e.RequestCode != ReadBarcodeRequestCode)
            {
                return;
            }

            _currentActivity.ActivityResultComplete -= OnBarcodeReadComplete;

            // Anything but Ok with a code, such as Back on the scan screen, is a cancel.
            var barcode = e.Data?.GetStringExtra("Scan_Result");
            _barcodeMessageSender.Send(e.ResultCode == Result.Ok && barcode != null
                ? BarcodeMessage.CreateSuccessResponse(barcode)
                : BarcodeMessage.CreateCancelledResponse());
        }
    }
}
