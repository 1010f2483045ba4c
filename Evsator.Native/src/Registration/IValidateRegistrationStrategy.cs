/*
 * Checks the registration and returns it as NotRegistered, RequiresUpdate or Valid.
 */
namespace Evsator.Native.Registration
{
    public interface IValidateRegistrationStrategy
    {
        RegistrationStatus Validate();
    }
}
