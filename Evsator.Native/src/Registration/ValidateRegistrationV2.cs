/*
 * Checks a V2 registration by comparing the version stored on the device with the one the server
 * reports. A missing URL, or any failure reaching or reading the server, means NotRegistered. A
 * missing or differing device version means RequiresUpdate.
 */
using System;
using System.Net;
using Evsator.Native.Settings;

namespace Evsator.Native.Registration
{
    public class ValidateRegistrationV2 : IValidateRegistrationStrategy
    {
        private readonly IInternalSettings _settings;
        private readonly IVersionManager _versionManager;
        private readonly string _versionUrl = "api/v1/version";

        public ValidateRegistrationV2(IInternalSettings settings, IVersionManager versionManager)
        {
            _settings = settings;
            _versionManager = versionManager;
        }

        public RegistrationStatus Validate()
        {
            // get url
            var url = _settings.GetValue(SettingsKey.Url);
            if (string.IsNullOrEmpty(url))
            {
                return RegistrationStatus.NotRegistered;
            }

            // check device local version
            var deviceVersion = _versionManager.GetDeviceVersion();
            if (string.IsNullOrEmpty(deviceVersion))
            {
                // With no stored version the network call is skipped; a version is stored only
                // once a V2 package download has recorded one.
                return RegistrationStatus.RequiresUpdate;
            }

            try
            {
                //check server local version
                var remoteVersionUrl = url + _versionUrl;
                var serverVersion = _versionManager.GetServerVersion(remoteVersionUrl);

                //compare versions
                var result = string.Compare(deviceVersion, serverVersion, StringComparison.OrdinalIgnoreCase);
                // The comparison ignores case, so ABC and abc count as equal and give Valid; any
                // other difference asks for an update.
                if (result != 0)
                {
                    return RegistrationStatus.RequiresUpdate;
                }

                return RegistrationStatus.Valid;

            }
            catch (WebException)
            {
                // Network errors and every other exception give the same result.
                return RegistrationStatus.NotRegistered;
            }
            catch
            {
                return RegistrationStatus.NotRegistered;
            }

        }
    }

}
