/*
 * Stores application settings under SettingsKey values as strings or booleans, with get, set and
 * remove operations.
 */
namespace Evsator.Native.Settings
{
    public interface IInternalSettings
    {
        string GetValue(SettingsKey key);
        bool GetBooleanValue(SettingsKey key);
        void SetValue(SettingsKey key, string value);
        void SetBooleanValue(SettingsKey key, bool value);
        void Remove(SettingsKey key);
    }
}
