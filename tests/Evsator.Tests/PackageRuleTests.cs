/*
 * Unit tests on registration, version validation, package extraction, progress messages and the
 * bridge file injector. They use fakes: Browser keeps only the last script and Versions returns a
 * preset device version. They also use MemorySettings and AppFolder from the helpers, so no app
 * process or server is needed.
 */
using System;
using System.IO;
using System.Text;
using Evsator.Native;
using Evsator.Native.Packaging;
using Evsator.Native.Registration;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evsator.Tests
{
    public class PackageRuleTests
    {
        private class Browser : IWebBrowser
        {
            public string Script;
            public void SendJavascript(string jscript) => Script = jscript;
            public void ClearCache() { }
        }

        private class Versions : IVersionManager
        {
            public string Device;
            /// <summary>
            /// A function so that a case can make the server lookup throw. The url argument is
            /// ignored.
            /// </summary>
            public Func<string> Server;
            public string GetDeviceVersion() => Device;
            public string GetServerVersion(string url) => Server();
            public void SetDeviceVersion(string version) => Device = version;
        }

        /// <summary>
        /// Traced rows: a url without a trailing slash is saved with one; "yes" registers but saves
        /// the V2 mode as false; a missing url or mode returns false and saves nothing.
        /// </summary>
        [Theory]
        [InlineData("http://server", "true", true, "http://server/", true)]
        [InlineData("http://server/", "yes", true, "http://server/", false)]
        [InlineData(null, "true", false, null, null)]
        [InlineData("http://server", null, false, null, null)]
        public void RegisterSavesTheUrlWithATrailingSlashAndTheMode(string url, string isV2, bool registered, string savedUrl, bool? savedV2)
        {
            var settings = new MemorySettings();
            var parameters = new CommandParameters("12345678");
            if (url != null) parameters["url"] = url;
            if (isV2 != null) parameters["isV2Registration"] = isV2;
            var command = new RegisterCommand(settings, parameters);

            command.Execute();

            Assert.Equal(registered, command.State);
            // Values is read directly so that an absent key (null) is told apart from the empty
            // string GetValue would return.
            Assert.Equal(savedUrl, settings.Values.TryGetValue(SettingsKey.Url, out var saved) ? saved : null);
            Assert.Equal(savedV2, settings.Values.TryGetValue(SettingsKey.IsV2Registration, out var mode) ? (bool?)mode : null);
        }

        /// <summary>
        /// An empty device version, or a different one, needs an update. Versions differing only in
        /// case are valid. A server lookup that throws means not registered.
        /// </summary>
        [Theory]
        [InlineData("", "1.0", RegistrationStatus.RequiresUpdate)]
        [InlineData("1.0", "1.1", RegistrationStatus.RequiresUpdate)]
        [InlineData("1.0-RC", "1.0-rc", RegistrationStatus.Valid)]
        [InlineData("1.0", null, RegistrationStatus.NotRegistered)]
        public void V2ValidationComparesTheDevicesVersionWithTheServers(string device, string server, RegistrationStatus status)
        {
            var settings = new MemorySettings();
            settings.SetValue(SettingsKey.Url, "http://server/");
            // In the null row, the throw expression makes the lookup raise WebException.
            var versions = new Versions { Device = device, Server = () => server ?? throw new System.Net.WebException("down") };

            Assert.Equal(status, new ValidateRegistrationV2(settings, versions).Validate());
        }

        [Fact]
        public void ExtractorSkipsEntriesThatClimbOutAndRefusesWhatIsNotAZip()
        {
            var folder = new AppFolder();
            var extractor = new PackageExtractor(new SystemInputOutput(), new SystemZipArchive());
            var destination = Path.Combine(folder.DataDirectory, "application");
            // The zip holds one normal entry and one whose path climbs two levels up. Extraction
            // must still succeed, writing only the normal entry.
            File.WriteAllBytes(folder.PackagePath, Packages.Zip(("css/site.css", "body{}"), ("../../escaped.txt", "x")));

            Assert.True(extractor.Extract(folder.PackagePath, destination));
            Assert.True(File.Exists(Path.Combine(destination, "css", "site.css")));
            Assert.False(File.Exists(Path.Combine(folder.DataDirectory, "..", "escaped.txt")));

            // Text that is not a zip, and a file that does not exist, both make Extract return
            // false.
            File.WriteAllText(folder.PackagePath, "not a zip");
            Assert.False(extractor.Extract(folder.PackagePath, destination));
            Assert.False(extractor.Extract(Path.Combine(folder.DataDirectory, "missing.jpac"), destination));
        }

        /// <summary>
        /// Values outside the range send nothing, so Script stays null. An in-range value is
        /// published as given; PackageTests also expects 100 to be sent.
        /// </summary>
        [Theory]
        [InlineData(-1, null)]
        [InlineData(100.5, null)]
        [InlineData(42, "NativeBridge.publish('onPackageDownloadProgress', { value: 42 });")]
        public void ProgressIsOnlyReportedBetweenZeroAndAHundred(double progress, string script)
        {
            var browser = new Browser();
            new DownloadProgressMessage(browser).Send(progress);
            Assert.Equal(script, browser.Script);
        }

        [Fact]
        public void InjectorWritesTheV2OverridesOrTheV1AppSettings()
        {
            var folder = new AppFolder();
            var settings = new MemorySettings();
            settings.SetValue(SettingsKey.Url, "http://server/");
            settings.SetValue(SettingsKey.AuthRedirectUri, "evsator://callback");
            settings.SetValue(SettingsKey.AuthSilentRefreshUri, "evsator://refresh");
            var injector = new NativeBridgeFileInjector(folder, folder, new SystemInputOutput(), settings);

            // With no app-settings.json in the folder, injection fails.
            Assert.False(injector.Inject());

            File.WriteAllText(Path.Combine(folder.DataDirectory, "app-settings.json"), "{\"title\":\"t\"}");
            // Existing keys such as title are kept, and base_url plus the two auth keys are added.
            // The logout redirect takes the AuthRedirectUri value, not the silent-refresh one. The
            // bridge overrides file receives the asset text "bridge".
            Assert.True(injector.Inject());
            var appSettings = JObject.Parse(File.ReadAllText(Path.Combine(folder.DataDirectory, "app-settings.json")));
            Assert.Equal("t", (string)appSettings["title"]);
            Assert.Equal("http://server/", (string)appSettings["base_url"]);
            Assert.Equal("evsator://callback", (string)appSettings["auth_logout_redirect_uri"]);
            Assert.Equal("evsator://refresh", (string)appSettings["auth_silent_refresh_uri"]);
            Assert.Equal("bridge", File.ReadAllText(Path.Combine(folder.DataDirectory, "native-bridge-overrides.js")));

            settings.SetBooleanValue(SettingsKey.IsV2Registration, true);
            Assert.True(injector.Inject());
            // With V2 on, all three placeholders of the template asset are replaced: the base URL,
            // then the redirect URI for both login and logout.
            Assert.Equal("http://server/|evsator://callback|evsator://callback", File.ReadAllText(Path.Combine(folder.DataDirectory, "app-info-overrides.js")));
        }
    }
}
