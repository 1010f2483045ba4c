/*
 * Scanner screen that takes the first non-blank barcode read, stops the camera and returns the
 * value to the caller.
 */
using Android.App;
using Android.Content.PM;

namespace Evsator.Activities
{
    [Activity(Theme = "@android:style/Theme.Holo", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SingleBarcodeReadActivity : BarcodeReadActivity
    {
        protected override void HandleResult(string barcodeRead)
        {
            StopScanning();
            ReturnBarcodeResult(barcodeRead);
        }

    }
}
