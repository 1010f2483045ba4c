/*
 * Picks the registration validation strategy: the V2 validator, which needs settings and the
 * version manager, when the flag is set, otherwise the V3 validator, which takes no dependencies.
 */
using Evsator.Native.Settings;

namespace Evsator.Native.Registration
{
    public static class RegistrationValidatorFactory
    {
        public static IValidateRegistrationStrategy Create(IInternalSettings settings, IVersionManager versionManager, bool isV2Registration)
        {
            if (isV2Registration)
            {
                return new ValidateRegistrationV2(settings, versionManager);
            }
            return new ValidateRegistrationV3();
        }
    }
}
