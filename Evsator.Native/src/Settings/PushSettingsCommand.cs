/*
 * Writes each parameter as a user setting under its own key.
 */
namespace Evsator.Native.Settings
{
    public class PushSettingsCommand : INativeCommand
    {
        private readonly IUserSettings _userSettings;
        private readonly CommandParameters _parameters;


        public PushSettingsCommand(IUserSettings userSettings, CommandParameters parameters)
        {
            _userSettings = userSettings;
            _parameters = parameters;
        }


        public object State { get; private set; }


        public void Execute()
        {
            foreach (var parameter in _parameters)
            {
                _userSettings.SetValue(parameter.Key, parameter.Value);
            }

            // State is true when at least one setting was written; with no parameters it is false
            // and nothing changes.
            State = _parameters.Count > 0;
        }
    }
}
