/*
 * End-to-end package tests through AppRunner. A TestServer from Packages.Server serves one zip at
 * both the V1 and V2 package paths, plus a version answer. Scripts register, validate, download,
 * load and unregister, then check the printed answers and the files left under the data folder's
 * Documents/application.
 */
using System.IO;
using Xunit;

namespace Evsator.Tests
{
    public class PackageTests
    {
        /// <summary>
        /// With the default empty file name, Path.Combine gives the application folder itself.
        /// </summary>
        private static string Application(string data, string file = "") => Path.Combine(data, "Documents", "application", file);

        [Fact]
        public void DownloadPackageInstallsAndOpensThePackage()
        {
            using (var server = Packages.Server())
            {
                var data = AppRunner.NewDataFolder();

                var output = AppRunner.Run(data,
                    "navigate evsator:ValidateRegistration.v0000001",
                    Packages.Register(server, false),
                    "navigate evsator:ValidateRegistration.v0000002",
                    "navigate evsator:DownloadPackage.d0000001");

                // The validation answer must change from 1 before registering to 2 after. The
                // download must reach progress 100, answer true and load the extracted index.html.
                Assert.Contains("js NativeBridge.onExecutionSuccess('v0000001', 1);", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('v0000002', 2);", output);
                Assert.Contains("js NativeBridge.publish('onPackageDownloadProgress', { value: 100 });", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('d0000001', true);", output);
                Assert.Contains($"load file://{Application(data, "index.html")}", output);
                Assert.Contains(server.Url, File.ReadAllText(Application(data, "app-settings.json")));
                Assert.True(File.Exists(Application(data, "native-bridge-overrides.js")));
                // The package's ../escaped.txt entry must not land in Documents, one level above
                // the application folder.
                Assert.False(File.Exists(Path.Combine(data, "Documents", "escaped.txt")));
            }
        }

        [Fact]
        public void V2RegistrationIsValidOnceTheServersVersionIsInstalled()
        {
            using (var server = Packages.Server())
            {
                var data = AppRunner.NewDataFolder();

                var output = AppRunner.Run(data,
                    Packages.Register(server, true),
                    "navigate evsator:ValidateRegistration.v0000001",
                    "navigate evsator:DownloadPackage.d0000001",
                    "navigate evsator:ValidateRegistration.v0000002",
                    "navigate evsator:Version.n0000001");

                // With V2, validation must answer 2 before the download and 3 after it. Version
                // must then answer the server's default version.
                Assert.Contains("js NativeBridge.onExecutionSuccess('v0000001', 2);", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('d0000001', true);", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('v0000002', 3);", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('n0000001', '4.5.6');", output);
                // The overrides hold the URL with its trailing slash, although Register sent it
                // without one.
                Assert.Contains("base_url: '" + server.Url + "'", File.ReadAllText(Application(data, "app-info-overrides.js")));
            }
        }

        [Fact]
        public void DownloadPackageFailsOnAMissingOrBrokenPackage()
        {
            using (var server = Packages.Server())
            {
                // The V1 path now has no entry in server.Files, and the V2 path serves three bytes
                // that are not a zip, so both downloads must answer false and the application
                // screen must never open.
                server.Files.Remove("/mobile/evsator.jpac");
                server.Files["/api/v1/version/package"] = new byte[] { 1, 2, 3 };
                var data = AppRunner.NewDataFolder();

                var output = AppRunner.Run(data,
                    Packages.Register(server, false),
                    "navigate evsator:DownloadPackage.d0000001",
                    Packages.Register(server, true),
                    "navigate evsator:DownloadPackage.d0000002");

                Assert.Contains("js NativeBridge.onExecutionSuccess('d0000001', false);", output);
                Assert.Contains("js NativeBridge.onExecutionSuccess('d0000002', false);", output);
                Assert.DoesNotContain("activity ApplicationActivity created", output);
            }
        }

        [Fact]
        public void LoadPackageOpensThePackageAndBackWalksItsHistoryThenLeaves()
        {
            var data = AppRunner.NewDataFolder();

            // No server is used here. The first back must return from the visited page to
            // index.html, and the second must finish the activity. The last-three check also
            // requires that the final Version request print nothing after that.
            var output = AppRunner.Run(data,
                "navigate evsator:LoadPackage.l0000001",
                "deny",
                "navigate https://example.com/next",
                "back",
                "back",
                "navigate evsator:Version.n0000001");

            var index = $"load file://{Application(data, "index.html")}";
            Assert.Contains(index, output);
            Assert.Contains("js NativeBridge.onExecutionSuccess('l0000001', true);", output);
            Assert.Equal(new[] { "load https://example.com/next", index, "activity ApplicationActivity finished" }, output.GetRange(output.Count - 3, 3));
        }

        [Fact]
        public void UnregisterForgetsTheServerAndBringsBackTheShell()
        {
            using (var server = Packages.Server())
            {
                var data = AppRunner.NewDataFolder();

                var output = AppRunner.Run(data,
                    Packages.Register(server, false),
                    "navigate evsator:DownloadPackage.d0000001",
                    "navigate evsator:Unregister.u0000001",
                    "navigate evsator:ValidateRegistration.v0000001");

                // The web view cache must be cleared just before the application screen finishes.
                // The recreated main screen must load the bundled index page next.
                Assert.Equal("webview cache cleared", output[output.IndexOf("activity ApplicationActivity finished") - 1]);
                Assert.Equal("load file:///android_asset/index.html", output[output.LastIndexOf("activity MainActivity created") + 1]);
                Assert.Contains("js NativeBridge.onExecutionSuccess('v0000001', 1);", output);
                // Unregister must delete both the extracted application folder and the downloaded
                // package file.
                Assert.False(Directory.Exists(Application(data)));
                Assert.False(File.Exists(Path.Combine(data, "Documents", "evsator.jpac")));
            }
        }
    }
}
