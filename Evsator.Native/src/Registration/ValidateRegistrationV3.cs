/*
 * A V3 registration is always reported as needing an update.
 */
namespace Evsator.Native.Registration
{
    public class ValidateRegistrationV3 : IValidateRegistrationStrategy
    {
        public RegistrationStatus Validate()
        {
            return RegistrationStatus.RequiresUpdate;
        }
    }
}
