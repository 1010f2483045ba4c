/*
 * Prepares the web app's files in the application directory. Inject first copies the bundled
 * native bridge override script. It then writes the base URL and SSO redirect values from the
 * internal settings, either into a templated app-info script or into the existing
 * app-settings.json, depending on the registration mode. Both steps run inside one try, so a
 * failure in the second step leaves the first file already written.
 */
using System;
using System.IO;
using Evsator.Native.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Evsator.Native
{
    [Component(typeof(INativeBridgeFileInjector))]
    public class NativeBridgeFileInjector : INativeBridgeFileInjector
    {
        private readonly IAppInfo _appInfo;
        private readonly IAssetManager _assetManager;
        private readonly IFileSystem _fileSystem;
        private readonly IInternalSettings _internalSettings;

        public NativeBridgeFileInjector(IAppInfo appInfo, IAssetManager assetManager, IFileSystem fileSystem, IInternalSettings internalSettings)
        {
            _appInfo = appInfo;
            _assetManager = assetManager;
            _fileSystem = fileSystem;
            _internalSettings = internalSettings;
        }

        public bool Inject()
        {
            try
            {
                InjectNativeBridgeOverrides();
                InjectAppInfoOverrides();
            }
            catch (Exception)
            {
                // The exception is discarded, so callers learn only that injection failed, not
                // which step failed or why.
                return false;
            }

            return true;
        }

        private void InjectNativeBridgeOverrides()
        {
            // The asset is copied unchanged. With SystemInputOutput, File.WriteAllText replaces
            // any existing file of the same name.
            var nativeBridgeOverrides = _assetManager.ReadAllText("native-bridge-overrides.js");
            var nativeBridgeFilePath = Path.Combine(_appInfo.ApplicationDirectory, "native-bridge-overrides.js");
            _fileSystem.WriteAllText(nativeBridgeFilePath, nativeBridgeOverrides);
        }

        private void InjectAppInfoOverrides()
        {
            var baseUrl = _internalSettings.GetValue(SettingsKey.Url);

            // In V2 registration mode the template asset is filled in and written, and
            // app-settings.json is not touched.
            if (_internalSettings.GetBooleanValue(SettingsKey.IsV2Registration))
            {
                var assetAuthOverrides = _assetManager.ReadAllText("app-info-overrides.js");

                var authRedirectUri = _internalSettings.GetValue(SettingsKey.AuthRedirectUri);

                var appAuthOverridesFilePath = Path.Combine(_appInfo.ApplicationDirectory, "app-info-overrides.js");
                // Every occurrence of each placeholder is replaced, and the login and logout
                // redirects share one URI. The silent-refresh URI is not used in this branch. A
                // null setting value makes String.Replace remove the placeholder.
                _fileSystem.WriteAllText(appAuthOverridesFilePath, assetAuthOverrides
                    .Replace("#BASE_URL#", baseUrl)
                    .Replace("#AUTH_LOGIN_REDIRECT_URI#", authRedirectUri)
                    .Replace("#AUTH_LOGOUT_REDIRECT_URI#", authRedirectUri));
                return;
            }

            var appSettingsFilePath = Path.Combine(_appInfo.ApplicationDirectory, "app-settings.json");
            // In this branch app-settings.json must already exist and parse as a JSON object. A
            // missing file or invalid JSON throws, and Inject returns false.
            var appSettings = JObject.Parse(_fileSystem.ReadAllText(appSettingsFilePath));

            var redirectUri = _internalSettings.GetValue(SettingsKey.AuthRedirectUri);
            var silentRefreshUri = _internalSettings.GetValue(SettingsKey.AuthSilentRefreshUri);

            // The four keys are added if absent or overwritten if present. Every other property in
            // the file is kept.
            appSettings["auth_login_redirect_uri"] = redirectUri;
            appSettings["auth_logout_redirect_uri"] = redirectUri;
            appSettings["base_url"] = baseUrl;
            appSettings["auth_silent_refresh_uri"] = silentRefreshUri;

            // The file is rewritten in Newtonsoft's default compact form, so its original
            // formatting is not preserved.
            _fileSystem.WriteAllText(appSettingsFilePath, JsonConvert.SerializeObject(appSettings));
        }
    }
}
