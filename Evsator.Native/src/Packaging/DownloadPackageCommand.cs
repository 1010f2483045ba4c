/*
 * Downloads the application package, extracts it into the application directory, records the
 * server version when in V2 mode, injects the bridge file and loads the package. Each step runs
 * only if the one before it succeeded. State stays false when any step fails or no base URL is
 * configured; on success it holds whatever the package loader returns.
 */
using System.Diagnostics;
using Evsator.Native.Registration;
using Evsator.Native.Settings;

namespace Evsator.Native.Packaging
{
    public class DownloadPackageCommand : INativeCommand
    {
        private readonly IInternalSettings _settings;
        private readonly IPackageDownloader _packageDownloader;
        private readonly IPackageExtractor _packageExtractor;
        private readonly IPackageLoader _packageLoader;
        private readonly IFileSystem _fileSystem;
        private readonly INativeBridgeFileInjector _fileInjector;
        private readonly IAppInfo _appInfo;
        private readonly IVersionManager _versionManager;

        public object State { get; private set; }

        public DownloadPackageCommand(IInternalSettings settings, IPackageDownloader packageDownloader, 
            IPackageExtractor packageExtractor, IPackageLoader packageLoader, IFileSystem fileSystem, 
            INativeBridgeFileInjector fileInjector, IAppInfo appInfo, IVersionManager versionManager)
        {
            _settings = settings;
            _packageDownloader = packageDownloader;
            _packageExtractor = packageExtractor;
            _packageLoader = packageLoader;
            _fileSystem = fileSystem;
            _fileInjector = fileInjector;
            _appInfo = appInfo;
            _versionManager = versionManager;
        }

        public void Execute()
        {
            // The data directory is created and any earlier package file removed first, so a
            // failed download never leaves an old package behind to be extracted.
            _fileSystem.CreateDirectory(_appInfo.DataDirectory);
            _fileSystem.DeleteFile(_appInfo.PackagePath);

            var baseUrl = _settings.GetValue(SettingsKey.Url);

            var isV2Mode = _settings.GetBooleanValue(SettingsKey.IsV2Registration);

            // State is set to false before the checks so every early return below reports failure.
            State = false;

            if (string.IsNullOrEmpty(baseUrl))
            {
                return;
            }

            // The suffix is appended directly with no separator added, so a base ending in a slash
            // yields the base followed by api/v1/version/package in V2 mode.
            var packageUrl = baseUrl + (isV2Mode
                                 ? "api/v1/version/package"
                                 : "mobile/evsator.jpac");

            if (!_packageDownloader.Download(packageUrl))
            {
                return;
            }

            if (!_packageExtractor.Extract(_appInfo.PackagePath, _appInfo.ApplicationDirectory))
            {
                return;
            }

            //update version manager with new expected version
            if (isV2Mode)
            {
                var remoteVersionUrl = baseUrl + "api/v1/version";
                //check server local version
                var serverVersion = _versionManager.GetServerVersion(remoteVersionUrl);
                // Storing the server version as the device version lets a later V2 registration
                // check find matching versions and report the registration as valid.
                _versionManager.SetDeviceVersion(serverVersion);
            }

            if (!_fileInjector.Inject())
            {
                return;
            }

            State = _packageLoader.Load();
        }

        [Conditional("DEBUG")]
        private void Log(string message)
        {
            Debug.Print("Native > DownloadPackage: " + message);
        }
    }
}
