/*
 * Validates the registration parameters and saves them to internal settings: the V2 registration
 * flag and the server URL, given a trailing slash. State is true once both are saved and false
 * when a required key is missing.
 */
using System;
using Evsator.Native.Settings;

namespace Evsator.Native.Registration
{
    public class RegisterCommand : INativeCommand
    {
        private readonly IInternalSettings _settings;
        private readonly CommandParameters _parameters;


        public RegisterCommand(IInternalSettings settings, CommandParameters parameters)
        {
            _settings = settings;
            _parameters = parameters;
        }


        public object State { get; private set; }


        public void Execute()
        {
            // A missing key sets State to false before any setting is written.
            if (_parameters.ContainsKey("url") == false)
            {
                State = false;
                return;
            }

            if (_parameters.ContainsKey("isV2Registration") == false)
            {
                State = false;
                return;
            }

            if (bool.TryParse(_parameters["isV2Registration"], out var isV2Registration))
            {
                _settings.SetBooleanValue(SettingsKey.IsV2Registration, isV2Registration);
            }
            else
            {
                // Values that bool.TryParse rejects, such as "yes" or "1", are saved as false
                // instead of failing the command.
                _settings.SetBooleanValue(SettingsKey.IsV2Registration, false);
            }

            var urlString = _parameters["url"];
            if (!urlString.EndsWith("/"))
            {
                urlString += "/";
            }

            _settings.SetValue(SettingsKey.Url, urlString);

            State = true;
        }
    }
}
