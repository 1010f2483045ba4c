// Stand-in for ZXing.Net.Mobile's Android scanner (not served): the fragment decodes what the host
// camera sees (a binary PGM picture) with ZXing.Net, again and again while scanning, and calls back
// with each result; the permissions handler asks the host for the camera.
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Android
{
    public class ZXingScannerFragment : AndroidX.Fragment.App.Fragment
    {
        private const int DelayBetweenAnalyzingFrames = 150;
        private const int DelayBetweenContinuousScans = 500;
        private CancellationTokenSource _scanning;

        public void StartScanning(Action<Result> scanResultHandler, MobileBarcodeScanningOptions options)
        {
            StopScanning();
            var scanning = _scanning = new CancellationTokenSource();
            var reader = new BarcodeReaderGeneric { AutoRotate = options.AutoRotate };
            reader.Options.TryHarder = options.TryHarder;
            new Thread(() => Scan(scanResultHandler, reader, scanning.Token)) { IsBackground = true }.Start();
        }

        public void StopScanning() => _scanning?.Cancel();

        private static void Scan(Action<Result> scanResultHandler, BarcodeReaderGeneric reader, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                var picture = AndroidHost.CameraPicture;
                var result = picture != null && !PermissionsHandler.NeedsPermissionRequest(Application.Context) ? reader.Decode(ReadPgm(picture)) : null;
                if (result != null && !token.IsCancellationRequested) scanResultHandler(result);
                token.WaitHandle.WaitOne(result != null ? DelayBetweenContinuousScans : DelayBetweenAnalyzingFrames);
            }
        }

        private static LuminanceSource ReadPgm(string path)
        {
            var bytes = File.ReadAllBytes(path);
            var position = 0;
            string Token()
            {
                var word = new StringBuilder();
                while (true)
                {
                    var c = (char)bytes[position++];
                    if (c == '#') { while (bytes[position++] != '\n') { } continue; }
                    if (char.IsWhiteSpace(c)) { if (word.Length > 0) return word.ToString(); continue; }
                    word.Append(c);
                }
            }
            if (Token() != "P5") throw new InvalidDataException("Not a binary PGM picture: " + path);
            var width = int.Parse(Token());
            var height = int.Parse(Token());
            Token();
            var pixels = new byte[width * height];
            Array.Copy(bytes, position, pixels, 0, pixels.Length);
            return new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
        }
    }

    public static class PermissionsHandler
    {
        private const string Camera = "android.permission.CAMERA";

        public static bool NeedsPermissionRequest(Context context) => context.CheckSelfPermission(Camera) != Permission.Granted;

        public static Task<bool> RequestPermissionsAsync(Activity activity)
        {
            activity.RequestPermissions(new[] { Camera }, 101);
            // This stub completes with false at once, without waiting for the user's answer,
            // whereas ZXing.Net.Mobile completes the task with whether the camera permission was
            // granted.
            return Task.FromResult(false);
        }
    }
}
