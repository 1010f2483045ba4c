/*
 * Stores the printer address received in the command parameters into user settings, under the same
 * key the pull command reads.
 */
using Evsator.Native.Settings;

namespace Evsator.Native.Printing
{
    public class PushPrinterSettingsCommand : INativeCommand
    {
        private readonly IUserSettings _userSettings;
        private readonly CommandParameters _parameters;

        public object State { get; private set; }

        public PushPrinterSettingsCommand(IUserSettings userSettings, CommandParameters parameters)
        {
            _userSettings = userSettings;
            _parameters = parameters;
        }

        public void Execute()
        {
            if (!_parameters.ContainsKey(PrinterSettingKeys.Address))
            {
                throw new NativeException("Missing Parameter: 'printerMacAddress'");
            }

            // The value is stored as given, with no format check. A missing key throws before
            // anything changes, and State becomes true only after the write.
            _userSettings.SetValue(PrinterSettingKeys.Address, _parameters[PrinterSettingKeys.Address]);

            State = true;
        }
    }
}
