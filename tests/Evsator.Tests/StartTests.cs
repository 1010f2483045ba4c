using Xunit;

namespace Evsator.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartsOnTheShellPageAndKeepsSettingsAcrossRuns()
        {
            var data = AppRunner.NewDataFolder();

            var first = AppRunner.Run(data,
                "navigate evsator:PushSettings.a1b2c3d4?{\"tagReaderType\":\"active\"}",
                "sleep 300");
            var second = AppRunner.Run(data,
                "navigate evsator:PullSettings.b1b2c3d4?{\"tagReaderType\":\"\"}",
                "sleep 300");

            Assert.Equal(new[]
            {
                "activity SplashActivity created",
                "activity SplashActivity finished",
                "activity MainActivity created",
                "load file:///android_asset/index.html"
            }, first.GetRange(0, 4));
            Assert.Contains("js NativeBridge.onExecutionSuccess('a1b2c3d4', true);", first);
            Assert.Contains("js NativeBridge.onExecutionSuccess('b1b2c3d4', {'tagReaderType':'active'});", second);
        }
    }
}
