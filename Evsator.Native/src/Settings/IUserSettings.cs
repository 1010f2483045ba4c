/*
 * Stores user settings as string values under free-form string keys.
 */
namespace Evsator.Native.Settings
{
    public interface IUserSettings
    {
        string GetValue(string key);
        void SetValue(string key, string value);
        void Remove(string key);
    }
}
