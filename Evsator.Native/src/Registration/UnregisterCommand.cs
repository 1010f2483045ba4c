/*
 * Resets the app to an unregistered state. It clears the browser cache, removes the saved URL and
 * registration mode, deletes the extracted application and the package file, then launches the
 * shell.
 */
using Evsator.Native.Settings;

namespace Evsator.Native.Registration
{
    public class UnregisterCommand : INativeCommand
    {
        private readonly IInternalSettings _settings;
        private readonly IFileSystem _fileSystem;
        private readonly IShellLauncher _shellLauncher;
        private readonly IAppInfo _appInfo;
        private readonly IWebBrowser _webBrowser;

        public object State { get; private set; }

        public UnregisterCommand(IInternalSettings settings, IFileSystem fileSystem, IShellLauncher shellLauncher, IAppInfo appInfo, IWebBrowser webBrowser)
        {
            _settings = settings;
            _fileSystem = fileSystem;
            _shellLauncher = shellLauncher;
            _appInfo = appInfo;
            _webBrowser = webBrowser;
        }

        public void Execute()
        {
            _webBrowser.ClearCache();
            _settings.Remove(SettingsKey.Url);
            _settings.Remove(SettingsKey.IsV2Registration);
            _fileSystem.DeleteDirectory(_appInfo.ApplicationDirectory);
            _fileSystem.DeleteFile(_appInfo.PackagePath);
            // The shell is launched only after all cleanup; with the URL removed,
            // ValidateRegistrationCommand then reports NotRegistered.
            _shellLauncher.Launch();
        }
    }
}
