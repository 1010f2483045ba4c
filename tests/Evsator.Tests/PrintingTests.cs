/*
 * Tests the printing path in two ways. The end-to-end tests drive AppRunner with scripted lines
 * such as pair, navigate and tap, then search its output lines for dialogs, JavaScript callbacks
 * and Bluetooth traffic. The unit tests call PrintCommand directly with a printer that records the
 * copy count, and they build the Zebra text with ZebraLabel.
 */
using System.Threading;
using System.Threading.Tasks;
using Evsator.Native;
using Evsator.Native.Printing;
using Evsator.Native.Printing.Labels;
using Evsator.Native.Printing.Zebra;
using Xunit;

namespace Evsator.Tests
{
    public class PrintingTests
    {
        /// <summary>
        /// The JSON tail appended to each Print navigation. It holds a text line at fontSize 12 and
        /// a barcode line, and printQuantity is sent as the string "2".
        /// </summary>
        private const string Label = "{\"label\":{\"lines\":[{\"type\":\"text\",\"value\":\"Crate 17\",\"fontSize\":12},{\"type\":\"barcode\",\"value\":\"C17\"}]},\"printQuantity\":\"2\"}";

        /// <summary>
        /// Keeps only the count from the last call and ignores the label. The overload that takes a
        /// token forwards to the two-argument one, so it never looks at cancellation.
        /// </summary>
        private class Printer : IPrinter
        {
            public int Count;
            public Task PrintAsync(Label labelTemplate, int count) { Count = count; return Task.CompletedTask; }
            public Task PrintAsync(Label labelTemplate, int count, CancellationToken cancellationToken) => PrintAsync(labelTemplate, count);
        }

        [Fact]
        public void FindBluetoothDeviceAnswersThePickedDeviceOrNull()
        {
            // The first navigation runs before anything is paired, so it shows the No Paired
            // Devices dialog, and Cancel answers null. After two devices are paired, the second
            // navigation lists them in pairing order. Tapping Reader2 answers its name and MAC.
            // Each callback id is the part of the navigation after the dot.
            var output = AppRunner.Run(AppRunner.NewDataFolder(),
                "navigate evsator:FindBluetoothDevice.f0000001",
                "tap Cancel",
                "pair AC:3F:A4:00:00:01 Printer1",
                "pair 00:07:80:00:00:02 Reader2",
                "navigate evsator:FindBluetoothDevice.f0000002",
                "tap Reader2");

            Assert.Contains("dialog No Paired Devices: To use this feature, go to Settings > Bluetooth to pair the tag reader. (Cancel)", output);
            Assert.Contains("js NativeBridge.onExecutionSuccess('f0000001', null);", output);
            Assert.Contains("dialog Select Paired Device: [Printer1, Reader2] (Cancel)", output);
            Assert.Contains("js NativeBridge.onExecutionSuccess('f0000002', {'name':'Reader2','macAddress':'00:07:80:00:00:02'});", output);
        }

        [Fact]
        public void PrintSendsTheLabelToTheConfiguredPrinterOrSaysWhyItCannot()
        {
            // p0000001 runs before any printer is set, so it fails with the not-configured
            // message. p0000002 goes to the paired MAC pushed just before it. p0000003 points at
            // an unpaired MAC and fails to connect.
            var output = AppRunner.Run(AppRunner.NewDataFolder(),
                "pair AC:3F:A4:00:00:01 Printer1",
                "navigate evsator:Print.p0000001?" + Label,
                "navigate evsator:PushPrinterSettings.s0000001?{\"printerMacAddress\":\"AC:3F:A4:00:00:01\"}",
                "navigate evsator:Print.p0000002?" + Label,
                "navigate evsator:PushPrinterSettings.s0000002?{\"printerMacAddress\":\"11:22:33:44:55:66\"}",
                "navigate evsator:Print.p0000003?" + Label);

            // This is the text expected for the Label constant. A quantity of 2 shows up as the
            // same text sent twice, not as a change inside the text.
            var sent = "bluetooth AC:3F:A4:00:00:01 sent ^XA^POI^MMT^LS0^PW830^FT50,90^AC,34^FH\\^FDCrate 17^FS^BY4,6^B7N,4,0,,,N^FT50,200^FDC17^FS^PQ1,0,0,Y^XZ";
            Assert.Contains("js NativeBridge.onExecutionFailed('p0000001', 'Printer has not been configured')", output);
            // The print writes from its background task, so the next command's lines may come between its own.
            Assert.Equal(new[] { sent, sent, "bluetooth AC:3F:A4:00:00:01 closed" }, output.FindAll(line => line.StartsWith("bluetooth AC:3F:A4:00:00:01 ")));
            // The success callback must come after the closed line, so the command answers only
            // after it has closed the connection.
            Assert.True(output.IndexOf("js NativeBridge.onExecutionSuccess('p0000002', true);") > output.IndexOf("bluetooth AC:3F:A4:00:00:01 closed"));
            Assert.Contains("js NativeBridge.onExecutionFailed('p0000003', 'Unable to connect to printer')", output);
        }

        /// <summary>
        /// Out-of-range quantities are clamped: -3 gives 1, 12 gives 10, and 4 passes through
        /// unchanged.
        /// </summary>
        [Theory]
        [InlineData("-3", 1)]
        [InlineData("4", 4)]
        [InlineData("12", 10)]
        public async Task PrintQuantityIsKeptBetweenOneAndTen(string quantity, int printed)
        {
            var printer = new Printer();
            // An empty label is used so that only the quantity affects the count the printer
            // receives.
            var parameters = new CommandParameters("12345678") { ["label"] = "{\"lines\":[]}", ["printQuantity"] = quantity };

            await new PrintCommand(new JsonSerializer(), printer, parameters).ExecuteAsync();

            Assert.Equal(printed, printer.Count);
        }

        /// <summary>
        /// A null label means the key is never added (see the if below), which gives the label
        /// message. "one" does not parse as a number, so it gives the printQuantity message.
        /// </summary>
        [Theory]
        [InlineData(null, "1", "Invalid Parameter: 'label'")]
        [InlineData("{\"lines\":[]}", "one", "Invalid Parameter: 'printQuantity'")]
        public async Task PrintRefusesAMissingLabelOrQuantity(string label, string quantity, string message)
        {
            var parameters = new CommandParameters("12345678") { ["printQuantity"] = quantity };
            if (label != null) parameters["label"] = label;

            // ThrowsAsync awaits the task, so the NativeException is taken from the returned task
            // as well as from a synchronous throw.
            var exception = await Assert.ThrowsAsync<NativeException>(() => new PrintCommand(new JsonSerializer(), new Printer(), parameters).ExecuteAsync());

            Assert.Equal(message, exception.Message);
        }

        [Fact]
        public void LabelTruncatesTextToOneRowReplacesDashesAndSpacesBarcodes()
        {
            // Traced through the expected text: the four dash characters each become "-". The
            // empty text line, even with a size set, emits nothing. The 29-character line is cut
            // to its first 20 characters. A line with no size gets ^AC,28 and Sixteen gets ^AC,45.
            // Each emitted line gets a larger ^FT y value than the one before it, in line order.
            var label = new Label
            {
                Lines = new[]
                {
                    new LabelLine { Type = "barcode", Value = "B1" },
                    new LabelLine { Type = "text", Value = "A‒B–C—D―E" },
                    new LabelLine { Type = "text", Value = "", FontSize = LabelFontSize.Eight },
                    new LabelLine { Type = "text", Value = "0123456789ABCDEFGHIJ-overflow", FontSize = LabelFontSize.Sixteen },
                    new LabelLine { Type = "barcode", Value = "B2" }
                }
            };

            Assert.Equal("^XA^POI^MMT^LS0^PW830"
                         + "^BY4,6^B7N,4,0,,,N^FT50,90^FDB1^FS"
                         + "^FT50,136^AC,28^FH\\^FDA-B-C-D-E^FS"
                         + "^FT50,179^AC,45^FH\\^FD0123456789ABCDEFGHIJ^FS"
                         + "^BY4,6^B7N,4,0,,,N^FT50,296^FDB2^FS"
                         + "^PQ1,0,0,Y^XZ", new ZebraLabel(label).ToString());
        }
    }
}
