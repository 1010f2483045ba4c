/*
 * Captures an image asynchronously and turns the capturer's result into State. On success State is
 * an anonymous object holding success, imageId and base64. Otherwise it holds only success set to
 * false. Without a capturer, State becomes a message string.
 */
using System;
using System.Threading.Tasks;

namespace Evsator.Native.Camera
{
    public class CameraCommand : INativeAsyncCommand
    {
        private readonly IImageCapture _imageCapture;

        public object State { get; private set; }

        public void Execute()
        {
            throw new NotImplementedException("Execute() is deprecated, use ExecuteAsync() instead.");
        }

        public CameraCommand(IImageCapture imageCapture)
        {
            this._imageCapture = imageCapture;
        }

        public async Task ExecuteAsync()
        {
            if (_imageCapture == null)
            {
                State = "Image capture is not supported";
                return;
            }
            await _imageCapture.Capture();
            // Success is read only after the Capture task completes, so it reflects this capture.
            if (_imageCapture.Success)
            {
                State = new { success = _imageCapture.Success, imageId = _imageCapture.ImageId, base64 = _imageCapture.EncodedString};
            }
            else
            {
                State = new { success = _imageCapture.Success };
            }
        }
    }
}
