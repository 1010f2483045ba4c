/*
 * Checks the app's start sequence, and that reader and printer settings survive a restart. Two
 * AppRunner runs share one data folder: the first pushes the values and the second pulls them
 * back.
 */
using Xunit;

namespace Evsator.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOnTheShellPageAndKeepsUserAndPrinterSettingsAcrossRuns()
        {
            var data = AppRunner.NewDataFolder();

            var first = AppRunner.Run(data,
                "navigate evsator:PushSettings.a1b2c3d4?{\"tagReaderType\":\"active\"}",
                "navigate evsator:PushPrinterSettings.a2b2c3d4?{\"printerMacAddress\":\"AC:3F:A4:00:00:01\"}");
            // A new run on the same folder, so the pulled values can only come from what the first
            // run stored there.
            var second = AppRunner.Run(data,
                "navigate evsator:PullSettings.b1b2c3d4?{\"tagReaderType\":\"\"}",
                "navigate evsator:PullPrinterSettings.b2b2c3d4");

            // The first four output lines fix the start order: the splash activity is created and
            // finished before MainActivity is created and loads the bundled index.html.
            Assert.Equal(new[]
            {
                "activity SplashActivity created",
                "activity SplashActivity finished",
                "activity MainActivity created",
                "load file:///android_asset/index.html"
            }, first.GetRange(0, 4));
            Assert.Contains("js NativeBridge.onExecutionSuccess('a1b2c3d4', true);", first);
            Assert.Contains("js NativeBridge.onExecutionSuccess('b1b2c3d4', {'tagReaderType':'active'});", second);
            Assert.Contains("js NativeBridge.onExecutionSuccess('b2b2c3d4', {'printerMacAddress':'AC:3F:A4:00:00:01'});", second);
        }
    }
}
