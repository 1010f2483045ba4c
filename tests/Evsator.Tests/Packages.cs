/*
 * Helpers shared by the tests. Zip builds zip bytes in memory. App is a small package holding an
 * entry that climbs out of its folder. Server serves that package at the V1 and V2 package paths,
 * plus a version. Register builds the navigate line for registration. AppFolder points every app
 * folder at one temp folder and answers two asset texts. MemorySettings keeps settings in a
 * dictionary.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Evsator.Native;
using Evsator.Native.Settings;

namespace Evsator.Tests
{
    /// <summary>
    /// App packages and in-memory settings for the tests.
    /// </summary>
    internal static class Packages
    {
        public static byte[] Zip(params (string Name, string Content)[] entries)
        {
            using (var memory = new MemoryStream())
            {
                // The archive is disposed before ToArray, since ZipArchive writes the zip's
                // central directory on disposal; reading the bytes earlier would give an
                // incomplete zip.
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create))
                {
                    foreach (var entry in entries)
                    {
                        // Disposing the writer also closes the entry's stream, which ends that
                        // entry before the next is created.
                        using (var writer = new StreamWriter(zip.CreateEntry(entry.Name).Open())) writer.Write(entry.Content);
                    }
                }
                return memory.ToArray();
            }
        }

        /// <summary>
        /// The ../escaped.txt entry lets tests check that extraction keeps entries inside the
        /// destination.
        /// </summary>
        public static byte[] App() => Zip(("index.html", "<html></html>"), ("app-settings.json", "{\"title\":\"t\"}"), ("../escaped.txt", "x"));

        /// <summary>
        /// Serves the package both ways (V1 and V2) and the server's version.
        /// </summary>
        public static TestServer Server(string version = "\"4.5.6\"")
        {
            var server = new TestServer();
            server.Files["/mobile/evsator.jpac"] = App();
            server.Files["/api/v1/version/package"] = App();
            // The version body is the raw text given, by default a JSON string with its quotes.
            server.Files["/api/v1/version"] = Encoding.UTF8.GetBytes(version);
            return server;
        }

        /// <summary>
        /// The trailing slash of server.Url is trimmed so that Register's adding of the slash is
        /// exercised. The mode is sent as the string "true" or "false".
        /// </summary>
        public static string Register(TestServer server, bool isV2) =>
            $"navigate evsator:Register.r0000001?{{\"url\":\"{server.Url.TrimEnd('/')}\",\"isV2Registration\":\"{(isV2 ? "true" : "false")}\"}}";
    }

    /// <summary>
    /// The app's folders in a temporary folder of their own, with the two assets the injector reads.
    /// </summary>
    internal class AppFolder : IAppInfo, IAssetManager
    {
        /// <summary>
        /// The shell root, application folder and data folder are all one temp folder, so
        /// PackagePath and IndexPath sit directly in it.
        /// </summary>
        public string ShellRoot => DataDirectory;
        public string DataDirectory { get; } = Directory.CreateTempSubdirectory("evsator-folder-").FullName;
        public string ApplicationDirectory => DataDirectory;
        public string PackagePath => Path.Combine(DataDirectory, "evsator.jpac");
        public string IndexPath => Path.Combine(DataDirectory, "index.html");
        /// <summary>
        /// The app-info overrides template holds three placeholders separated by '|', so a test can
        /// see each replacement. Every other asset name gives "bridge".
        /// </summary>
        public string ReadAllText(string fileName) => fileName == "app-info-overrides.js" ? "#BASE_URL#|#AUTH_LOGIN_REDIRECT_URI#|#AUTH_LOGOUT_REDIRECT_URI#" : "bridge";
    }

    internal class MemorySettings : IInternalSettings
    {
        public readonly Dictionary<SettingsKey, object> Values = new Dictionary<SettingsKey, object>();

        /// <summary>
        /// A missing key gives the empty string, and a missing flag gives false.
        /// </summary>
        public string GetValue(SettingsKey key) => Values.TryGetValue(key, out var value) ? (string)value : "";
        public bool GetBooleanValue(SettingsKey key) => Values.TryGetValue(key, out var value) && (bool)value;
        public void SetValue(SettingsKey key, string value) => Values[key] = value;
        public void SetBooleanValue(SettingsKey key, bool value) => Values[key] = value;
        public void Remove(SettingsKey key) => Values.Remove(key);
    }
}
