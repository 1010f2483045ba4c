/*
 * Reads one user setting for each parameter key and returns them in State as a key-to-value
 * dictionary; parameter values are ignored.
 */
using System.Collections.Generic;

namespace Evsator.Native.Settings
{
    public class PullSettingsCommand : INativeCommand
    {
        private readonly IUserSettings _userSettings;
        private readonly CommandParameters _parameters;


        public PullSettingsCommand(IUserSettings userSettings, CommandParameters parameters)
        {
            _userSettings = userSettings;
            _parameters = parameters;
        }


        public object State { get; private set; }


        public void Execute()
        {
            // With no parameters, State is an empty dictionary, not null.
            var state = new Dictionary<string, string>();

            foreach (var parameter in _parameters)
            {
                state.Add(parameter.Key, _userSettings.GetValue(parameter.Key));
            }

            State = state;
        }
    }
}
