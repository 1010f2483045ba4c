// Stand-in for ZXing.Net.Mobile (not served): the scanning options and camera resolution that the
// scan screens and BarcodeScanningOption build.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool TryHarder { get; set; }
        public bool AutoRotate { get; set; }
        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
    }

    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

    public class CameraResolution
    {
        public int Width { get; set; }
    }
}
