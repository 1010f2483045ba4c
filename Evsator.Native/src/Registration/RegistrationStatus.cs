/*
 * Registration outcomes, numbered from 1, so zero matches no defined status.
 */
namespace Evsator.Native.Registration
{
    public enum RegistrationStatus
    {
        NotRegistered = 1,
        RequiresUpdate = 2,
        Valid = 3
    }
}
