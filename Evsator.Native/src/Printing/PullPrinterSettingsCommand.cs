/*
 * Reads the stored printer address from user settings and returns it as State in a one-entry
 * dictionary.
 */
using System.Collections.Generic;
using Evsator.Native.Settings;

namespace Evsator.Native.Printing
{
    public class PullPrinterSettingsCommand : INativeCommand
    {
        private readonly IUserSettings _userSettings;

        public object State { get; private set; }

        public PullPrinterSettingsCommand(IUserSettings userSettings)
        {
            _userSettings = userSettings;
        }

        public void Execute()
        {
            // The key is the same one PushPrinterSettingsCommand writes, so the page reads back
            // the value it stored.
            State = new Dictionary<string, string>
            {
                {
                    PrinterSettingKeys.Address,
                    _userSettings.GetValue(PrinterSettingKeys.Address)
                }
            };
        }
    }
}
