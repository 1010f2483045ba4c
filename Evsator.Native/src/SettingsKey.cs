/*
 * Keys for internal settings, numbered from 1, so zero names no key.
 */
namespace Evsator.Native
{
    public enum SettingsKey
    {
        Url = 1,
        Version = 2,
        AuthRedirectUri = 3,
        IsV2Registration = 4,
        AuthSilentRefreshUri = 5
    }
}
