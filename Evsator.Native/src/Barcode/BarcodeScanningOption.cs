/*
 * Builds ZXing mobile scanning options that turn on harder decoding and auto-rotation and plug in
 * a camera resolution picker.
 */
using System.Collections.Generic;
using System.Linq;
using ZXing.Mobile;

namespace Evsator.Native.Barcode
{
    public class BarcodeScanningOption
    {
        public static MobileBarcodeScanningOptions ScanningOption()
        {
            return new MobileBarcodeScanningOptions
            {
                TryHarder = true,
                AutoRotate = true, 
                CameraResolutionSelector = SelectHigherResolutionIfAvailable
            };
        }

        private static CameraResolution SelectHigherResolutionIfAvailable(List<CameraResolution> availableResolutions)
        {
            // Picks the last listed resolution wider than 1000 pixels. If there is none, or the
            // list is null, it returns null.
            return availableResolutions?.LastOrDefault(r => r.Width > 1000);
        }
    }
}
