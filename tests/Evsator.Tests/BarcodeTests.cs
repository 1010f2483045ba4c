/*
 * Checks the barcode, audio and vibration commands end to end. Each test runs the example with
 * scripted lines that navigate to evsator: requests, answer the permission prompt, show the camera
 * a PGM picture of a code, wait or press back. It then checks the printed lines in order. The last
 * test calls BarcodeResultHandler directly to pin down how repeated reads are counted.
 */
using Evsator.Native.Barcode;
using Xunit;
using ZXing;

namespace Evsator.Tests
{
    public class BarcodeTests
    {
        /// <summary>
        /// {0} is the barcode and {1} the isCancelled flag. The doubled braces come out as literal
        /// braces from string.Format.
        /// </summary>
        private const string Read = "js NativeBridge.publish('onBarcodeRead', {{'barcode':'{0}','message':'','isSuccessful':true,'isCancelled':{1}}});";

        [Fact]
        public void ReadBarcodeReturnsTheCodeTheCameraSees()
        {
            var output = AppRunner.Run(AppRunner.NewDataFolder(),
                "navigate evsator:ReadBarcode.b0000001",
                "allow",
                "camera " + Pictures.Pgm(BarcodeFormat.CODE_128, "ABC-123"),
                "sleep 2500");

            Assert.Contains("permission android.permission.CAMERA?", output);
            // The four lines starting at the vibration must come in this order: vibrate, close the
            // scan screen, give the Ok result, then publish the code with isCancelled false.
            Assert.Equal(new[] { "vibrate 500", "activity SingleBarcodeReadActivity finished", "result SingleBarcodeReadActivity Ok Scan_Result=ABC-123", string.Format(Read, "ABC-123", "false") },
                output.GetRange(output.IndexOf("vibrate 500"), 4));
        }

        [Fact]
        public void ReadBarcodeWithAListWarnsOfOtherCodesUntilAListedOneIsSeen()
        {
            // The first request lists only empty entries and must be refused. The second accepts
            // X1 or X2. ABC-123 must raise the warning toast followed by the PropNack tone, and
            // must never be published. Then X2 is read and published after the warning.
            var output = AppRunner.Run(AppRunner.NewDataFolder(),
                "navigate evsator:ReadBarcode.b0000001?{\"possibleBarcodes\":\",,\"}",
                "navigate evsator:ReadBarcode.b0000002?{\"possibleBarcodes\":\"X1,X2\"}",
                "allow",
                "camera " + Pictures.Pgm(BarcodeFormat.CODE_128, "ABC-123"),
                "sleep 2000",
                "camera " + Pictures.Pgm(BarcodeFormat.QR_CODE, "X2"),
                "sleep 2500");

            Assert.Contains("js NativeBridge.onExecutionFailed('b0000001', 'You must provide at least one valid barcode in result set.')", output);
            var warning = output.IndexOf("toast Warning\\nItem not found");
            Assert.Equal("tone PropNack 200", output[warning + 1]);
            Assert.True(warning < output.IndexOf(string.Format(Read, "X2", "false")));
            Assert.DoesNotContain(string.Format(Read, "ABC-123", "false"), output);
        }

        [Fact]
        public void BackOnTheScanScreenCancelsAndABlankCodeIsNeverReturned()
        {
            // A code of a single space is read but must not count: there is no vibration. Back
            // then ends the screen with Canceled, and the publish carries an empty barcode with
            // isCancelled true as the last of the three lines.
            var output = AppRunner.Run(AppRunner.NewDataFolder(),
                "navigate evsator:ReadBarcode.b0000001",
                "allow",
                "camera " + Pictures.Pgm(BarcodeFormat.CODE_128, " "),
                "sleep 2000",
                "back");

            Assert.DoesNotContain("vibrate 500", output);
            Assert.Equal(new[] { "activity SingleBarcodeReadActivity finished", "result SingleBarcodeReadActivity Canceled", string.Format(Read, "", "true") },
                output.GetRange(output.Count - 3, 3));
        }

        [Fact]
        public void PlayAudioPlaysTheTrackAndVibrateVibrates()
        {
            // The track names Found and 2 must give exactly PropAck then PropNack, and the vibrate
            // request must vibrate. Track 7 plays nothing and is answered as a success carrying
            // the message 'Audio track is invalid'.
            var output = AppRunner.Run(AppRunner.NewDataFolder(),
                "navigate evsator:PlayAudio.p0000001?{\"audioTrack\":\"Found\"}",
                "navigate evsator:PlayAudio.p0000002?{\"audioTrack\":\"2\"}",
                "navigate evsator:PlayAudio.p0000003?{\"audioTrack\":\"7\"}",
                "navigate evsator:Vibrate.v0000001");

            Assert.Equal(new[] { "tone PropAck 200", "tone PropNack 200", "vibrate 500" }, output.FindAll(line => line.StartsWith("tone") || line.StartsWith("vibrate")));
            Assert.Contains("js NativeBridge.onExecutionSuccess('p0000003', 'Audio track is invalid');", output);
        }

        [Fact]
        public void ACodeCountsOnItsSecondReadAndEmptyReadsAreNotCounted()
        {
            // Traced: A gives null on its first sight. The empty text, the null result and B give
            // null and leave A's count alone. The second A returns "A", and so does a third.
            var handler = new BarcodeResultHandler();
            Result Code(string text) => new Result(text, null, null, BarcodeFormat.CODE_128);

            Assert.Null(handler.HandleResult(Code("A")));
            Assert.Null(handler.HandleResult(Code("")));
            Assert.Null(handler.HandleResult(null));
            Assert.Null(handler.HandleResult(Code("B")));
            Assert.Equal("A", handler.HandleResult(Code("A")));
            Assert.Equal("A", handler.HandleResult(Code("A")));
        }
    }
}
