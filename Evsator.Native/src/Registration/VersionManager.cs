/*
 * Reads and writes the device's package version in internal settings, and fetches the server's
 * version as text over HTTP.
 */
using System;
using System.Net;
using Evsator.Native.Settings;

namespace Evsator.Native.Registration
{
    [Component(typeof(IVersionManager))]
    public class VersionManager : IVersionManager
    {
        private readonly IInternalSettings _settings;
        private readonly IWebClient _webClient;

        public VersionManager(IInternalSettings settings, IWebClient webClient)
        {
            _settings = settings;
            _webClient = webClient;
        }

        public string GetDeviceVersion()
        {
            return _settings.GetValue(SettingsKey.Version);
        }

        public string GetServerVersion(string url)
        {
            _webClient.Headers.Add(HttpRequestHeader.ContentType, "application/json");
            var result = _webClient.DownloadString(new Uri(url));
            // Quote characters are removed, so a JSON string response is reduced to its bare text
            // before it is compared or stored.
            return result.Replace("\"", "");
        }

        public void SetDeviceVersion(string version)
        {
            _settings.SetValue(SettingsKey.Version, version);
        }
    }
}
