/*
 * End-to-end tests of reader and GPS startup through AppRunner. Start builds the shared opening of
 * each script: pair the reader, push its type, MAC and name, load the package, answer the location
 * permission with allow or deny, and pause 300 ms. It then appends the test's own lines. The tests
 * check the permission exchange, events published to the page, text written to the reader over
 * Bluetooth, and callback failures.
 */
using System.Linq;
using Xunit;

namespace Evsator.Tests
{
    public class ServiceTests
    {
        private const string Reader = "00:07:80:00:00:02";
        /// <summary>
        /// Two EP/RI pairs followed by OK:, written with backslash escapes like the other receive
        /// lines. The test expects both tags in a single onTagRead batch.
        /// </summary>
        private const string Passive = "EP: 3034257BF400B7800004CB2F\\r\\nRI: -52\\r\\nEP: 30340000000000000000ABCD\\r\\nRI: -61\\r\\nOK:\\r\\n";

        private static string[] Start(string readerType, string answer, params string[] lines)
        {
            var start = new[]
            {
                $"pair {Reader} R-1",
                $"navigate evsator:PushSettings.s0000001?{{\"tagReaderType\":\"{readerType}\",\"tagReaderMacAddress\":\"{Reader}\",\"tagReaderName\":\"R-1\"}}",
                "navigate evsator:LoadPackage.l0000001",
                answer,
                "sleep 300"
            };
            // The shared lines come first, so the settings and permission answer are in place
            // before any test line runs.
            return start.Concat(lines).ToArray();
        }

        [Fact]
        public void TheStartAsksForLocationAndTheGpsFixReachesThePage()
        {
            // With no reader type, the GPS still connects after allow. The gps line's latitude,
            // longitude and error reach the page, with speed, bearing and altitude null.
            var output = AppRunner.Run(AppRunner.NewDataFolder(), Start("", "allow", "gps 52.37 4.89 8"));

            Assert.Contains("permission android.permission.ACCESS_FINE_LOCATION?", output);
            Assert.Contains("result PermissionHandlerActivity Ok GrantResult=true", output);
            Assert.Contains("js NativeBridge.publish('onLocationChanged', {'longitude':4.89,'latitude':52.37,'error':8.0,'speed':null,'bearing':null,'altitude':null});", output);
        }

        [Fact]
        public void WithoutTheLocationPermissionNeitherReaderNorGpsConnect()
        {
            // After deny, no dialog is shown and no location events are published, and filtering
            // fails because no reader connected.
            var output = AppRunner.Run(AppRunner.NewDataFolder(), Start("active", "deny",
                "gps 52.37 4.89 8",
                "navigate evsator:FilterRfidTags.t0000001?{\"rfidTags\":\"12345678\"}"));

            Assert.Contains("result PermissionHandlerActivity Canceled", output);
            Assert.DoesNotContain(output, line => line.StartsWith("dialog") || line.Contains("onLocationChanged"));
            Assert.Contains("js NativeBridge.onExecutionFailed('t0000001', 'Connected RFID reader not found.')", output);
        }

        [Fact]
        public void WithNoReaderConfiguredTheConsoleSaysSoAndFiltersFail()
        {
            var output = AppRunner.Run(AppRunner.NewDataFolder(), Start("", "allow",
                "navigate evsator:FilterRfidTags.t0000001?{\"rfidTags\":\"12345678\"}"));

            Assert.Contains("js window.console.log('Bluetooth tag reader is not configured.')", output);
            Assert.Contains("js NativeBridge.onExecutionFailed('t0000001', 'Connected RFID reader not found.')", output);
        }

        [Fact]
        public void TheActiveReaderReportsTheFilteredTagsUntilTheFilterIsCleared()
        {
            // The filter TAG-12345678 lets the reader line with id 12345678 through and drops
            // 87654321. Signal S45 is published as -45.0 with tagType 2.
            var output = AppRunner.Run(AppRunner.NewDataFolder(), Start("active", "allow",
                "navigate evsator:FilterRfidTags.t0000001?{\"rfidTags\":\"TAG-12345678\"}",
                $"receive {Reader} H,12345678,S45\\rH,87654321,S60\\r",
                "sleep 1000",
                "navigate evsator:ClearRfidTagFilter.c0000001"));

            // The exact list and order of lines written to the reader across connect, filter and
            // clear.
            Assert.Equal(new[] { "S,1\\r", "R,5\\r", "G,LOCATE,04,0,0,0\\r", "M,433\\r", "M,0\\r" },
                output.FindAll(line => line.StartsWith($"bluetooth {Reader} sent ")).ConvertAll(line => line.Substring($"bluetooth {Reader} sent ".Length)));
            Assert.Equal(new[] { "js NativeBridge.publish('onTagRead', [{'id':'12345678','rssi':-45.0,'tagType':2}]);" },
                output.FindAll(line => line.Contains("onTagRead")));
        }

        [Fact]
        public void ThePassiveReaderBatchesTagsFiltersByTheEpcsEndAndReadsBarcodes()
        {
            // With no filter, the first receive publishes both EPCs in one batch. With the filter
            // "ABCD", only the EPC ending in ABCD is published. After clearing, a BC line is
            // published as a barcode read. The sleeps give the background reads time to publish
            // before the next step.
            var output = AppRunner.Run(AppRunner.NewDataFolder(), Start("passive", "allow",
                $"receive {Reader} {Passive}",
                "sleep 1000",
                "navigate evsator:FilterRfidTags.t0000001?{\"rfidTags\":\"ABCD\"}",
                "sleep 300",
                $"receive {Reader} {Passive}",
                "sleep 1000",
                "navigate evsator:ClearRfidTagFilter.c0000001",
                $"receive {Reader} BC: 5901234123457\\r\\nOK:\\r\\n",
                "sleep 1000"));

            Assert.Contains("js window.console.log('TSL: Reader Connected R-1')", output);
            // This setup text is written to the passive reader after connecting, before any tags
            // arrive.
            Assert.Contains($"bluetooth {Reader} sent .iv -e on -r on -o 29 -io off -n\\r\\n", output);
            Assert.Equal(new[]
            {
                "js NativeBridge.publish('onTagRead', [{'id':'3034257BF400B7800004CB2F','rssi':-52.0,'tagType':1},{'id':'30340000000000000000ABCD','rssi':-61.0,'tagType':1}]);",
                "js NativeBridge.publish('onTagRead', [{'id':'30340000000000000000ABCD','rssi':-61.0,'tagType':1}]);"
            }, output.FindAll(line => line.Contains("onTagRead")));
            Assert.Contains("js NativeBridge.publish('onBarcodeRead', {'barcode':'5901234123457','message':'','isSuccessful':true,'isCancelled':false});", output);
        }

        [Fact]
        public void BluetoothOffClosesTheReaderAndOnConnectsItAgain()
        {
            // Bluetooth off closes the reader, so the first filter fails. Bluetooth on reconnects
            // during the 300 ms sleep, so the second filter succeeds and M,433 reaches the reader.
            var output = AppRunner.Run(AppRunner.NewDataFolder(), Start("active", "allow",
                "bluetooth off",
                "navigate evsator:FilterRfidTags.t0000001?{\"rfidTags\":\"12345678\"}",
                "bluetooth on",
                "sleep 300",
                "navigate evsator:FilterRfidTags.t0000002?{\"rfidTags\":\"12345678\"}"));

            Assert.Contains("js window.console.log('Closing reader connection...')", output);
            Assert.Contains("js NativeBridge.onExecutionFailed('t0000001', 'Connected RFID reader not found.')", output);
            Assert.Contains("js NativeBridge.onExecutionSuccess('t0000002', true);", output);
            Assert.Contains($"bluetooth {Reader} sent M,433\\r", output);
        }
    }
}
