/*
 * Decides which Bluetooth tag reader to start and records its type for the RFID commands. On iOS,
 * or with V2 registration, the passive reader starts without a configured name. Otherwise the
 * type, MAC address and display name saved in user settings choose between a named passive reader
 * and an active reader reached by MAC address. Connection work runs in the background through the
 * task runner, and CloseReaderConnection disconnects the readers and clears the recorded type.
 */
using Evsator.Native.Settings;

namespace Evsator.Native.Rfid
{
    [Component(typeof(IRfidReaderConnectionService), Lifetime = ComponentLifetime.SingleInstance)]
    public class RfidReaderConnectionService : IRfidReaderConnectionService
    {
        private readonly IInternalSettings _settings;
        private readonly IUserSettings _userSettings;
        private readonly IConsoleLogger _consoleLogger;
        private readonly IPassiveReader _passiveReader;
        private readonly IActiveReader _activeReader;
        private readonly ITaskRunner _taskRunner;


        /// <summary>
        /// Null until a connection is started and again after CloseReaderConnection; the filter
        /// commands throw while it is null.
        /// </summary>
        public string ConnectedReaderType { get; private set; }


        public RfidReaderConnectionService(IInternalSettings settings, IUserSettings userSettings, IConsoleLogger consoleLogger, IPassiveReader passiveReader, IActiveReader activeReader, ITaskRunner taskRunner)
        {
            _settings = settings;
            _userSettings = userSettings;
            _consoleLogger = consoleLogger;
            _passiveReader = passiveReader;
            _activeReader = activeReader;
            _taskRunner = taskRunner;
        }

        /// <summary>
        /// Leaves the active reader null; CloseReaderConnection then disconnects the passive one only.
        /// </summary>
        public RfidReaderConnectionService(IInternalSettings settings, IUserSettings userSettings, IConsoleLogger consoleLogger, IPassiveReader passiveReader, ITaskRunner taskRunner)
        {
            _settings = settings;
            _userSettings = userSettings;
            _consoleLogger = consoleLogger;
            _passiveReader = passiveReader;
            _taskRunner = taskRunner;
        }


        public void InitiateReaderConnection(bool isIos)
        {
            var isV2Registration = _settings.GetBooleanValue(SettingsKey.IsV2Registration);
            // With no name, PassiveReader tries each paired device in turn.
            if (isIos || isV2Registration)
            {
                InitializePassiveReader();
                return;
            }

            GetConfiguredReader();
        }

        public void CloseReaderConnection()
        {
           _consoleLogger.Log("Closing reader connection...");

            _passiveReader.Disconnect();
            _activeReader?.Disconnect();

            ConnectedReaderType = null;
        }


        private void InitializePassiveReader(string displayName = null)
        {
            _taskRunner.RunTaskInBackground(_passiveReader.InitializeAsync, displayName);
            // The type is recorded as soon as the background start is scheduled, not when the
            // reader actually connects.
            ConnectedReaderType = TagReaderTypeKeys.Passive;
        }

        private void ConnectActiveReader(string macAddress)
        {
            _taskRunner.RunInBackground(_activeReader.Connect, macAddress);
            ConnectedReaderType = TagReaderTypeKeys.Active;
        }

        private void GetConfiguredReader()
        {
            var readerType = _userSettings.GetValue(TagReaderSettingKeys.Type);
            var macAddress = _userSettings.GetValue(TagReaderSettingKeys.MacAddress);
            var displayName = _userSettings.GetValue(TagReaderSettingKeys.DisplayName);

            // All three settings must be non-empty, although the passive path uses only the name
            // and the active path only the MAC address. If any is empty, nothing connects and
            // ConnectedReaderType is left unchanged.
            if (string.IsNullOrEmpty(readerType) || string.IsNullOrEmpty(macAddress) || string.IsNullOrEmpty(displayName))
            {
                _consoleLogger.Log("Bluetooth tag reader is not configured.");
                return;
            }

            if (readerType == TagReaderTypeKeys.Passive)
            {
                InitializePassiveReader(displayName);
            }
            else
            {
                ConnectActiveReader(macAddress);
            }
        }
    }
}
