/*
 * Reports the device's registration status as State. That is NotRegistered when no URL is saved,
 * and otherwise whatever the strategy chosen for the saved registration mode returns from
 * Validate.
 */
using Evsator.Native.Settings;

namespace Evsator.Native.Registration
{
    public class ValidateRegistrationCommand : INativeCommand
    {
        private readonly IInternalSettings _settings;
        private readonly IVersionManager _versionManager;

        public object State { get; set; }

        public ValidateRegistrationCommand(IInternalSettings settings, IVersionManager versionManager)
        {
            _settings = settings;
            _versionManager = versionManager;
        }

        public void Execute()
        {
            //get mode
            var isV2RegistrationMode = _settings.GetBooleanValue(SettingsKey.IsV2Registration);

            //get url
            var url = _settings.GetValue(SettingsKey.Url);
            // The URL check happens before any strategy is built, so a device without a saved URL
            // never reaches the version checks.
            if (string.IsNullOrEmpty(url))
            {
                State = RegistrationStatus.NotRegistered;
                return;
            }

            //get validation strategy, v2 or v3
            var validationStrategy = GetValidateRegistrationStrategy(_settings, _versionManager, isV2RegistrationMode);

            //get validation status accordingly
            State = validationStrategy.Validate();
        }

        /// <summary>
        /// Delegates the choice of strategy to RegistrationValidatorFactory, passing it the mode
        /// flag and the version manager.
        /// </summary>
        public IValidateRegistrationStrategy GetValidateRegistrationStrategy(IInternalSettings settings, IVersionManager versionManager, bool isV2RegistrationMode)
        {
            return RegistrationValidatorFactory.Create(_settings, versionManager, isV2RegistrationMode);
        }
    }
}
