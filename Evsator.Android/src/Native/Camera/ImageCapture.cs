using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Provider;
using Evsator.Controls;

namespace Evsator.Native.Camera
{
    /// <summary>
    /// Asks the camera app for a picture, written to a new file in the document storage folder;
    /// Capture completes when the camera app hands its result back to the current page's activity.
    /// </summary>
    [Component(typeof(IImageCapture))]
    public class ImageCapture : IImageCapture
    {
        private const int CaptureImageRequestCode = 5;
        private readonly IDocumentStorage _documentStorage;
        private TaskCompletionSource<bool> _imageCaptured;
        private WebActivity _currentActivity;
        private string _imagePath;

        public ImageCapture(IDocumentStorage documentStorage)
        {
            _documentStorage = documentStorage;
        }

        public bool Success { get; private set; }

        /// <summary>
        /// The picture's file name in the document storage folder, which Upload takes as its id.
        /// </summary>
        public string ImageId { get; private set; }

        public string EncodedString { get; private set; }

        public Task Capture()
        {
            _imageCaptured = new TaskCompletionSource<bool>();
            Directory.CreateDirectory(_documentStorage.FilePath);
            _imagePath = Path.Combine(_documentStorage.FilePath, $"{Guid.NewGuid()}.jpg");

            var intent = new Intent(MediaStore.ActionImageCapture);
            intent.PutExtra(MediaStore.ExtraOutput, Android.Net.Uri.FromFile(new Java.IO.File(_imagePath)));

            _currentActivity = AppInfo.CurrentActivity;
            _currentActivity.ActivityResultComplete += OnImageCaptured;
            _currentActivity.StartActivityForResult(intent, CaptureImageRequestCode);
            return _imageCaptured.Task;
        }

        internal void OnImageCaptured(object sender, ActivityResultArgs e)
        {
            if (e.RequestCode != CaptureImageRequestCode)
            {
                return;
            }

            _currentActivity.ActivityResultComplete -= OnImageCaptured;

            Success = e.ResultCode == Result.Ok && File.Exists(_imagePath);
            if (Success)
            {
                ImageId = Path.GetFileName(_imagePath);
                EncodedString = Convert.ToBase64String(File.ReadAllBytes(_imagePath));
            }
            _imageCaptured.TrySetResult(true);
        }
    }
}
