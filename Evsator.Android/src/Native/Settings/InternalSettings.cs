/*
 * Stores internal app settings in the private shared preferences file "settings", opened once when
 * the class is first used. Keys are the SettingsKey enum names lowercased with the invariant
 * culture; string and boolean values share that key space, and each write or removal is committed
 * at once.
 */
using Android.App;
using Android.Content;
using Evsator.Native;
using Evsator.Native.Settings;

namespace Evsator.Native.Settings
{
    [Component(typeof(IInternalSettings))]
    public class InternalSettings : IInternalSettings
    {
        private static readonly ISharedPreferences Preferences;

        static InternalSettings()
        {
            // Application.Context must be available before the first use of this class.
            Preferences = Application.Context.GetSharedPreferences("settings", FileCreationMode.Private);
        }

        public string GetValue(SettingsKey key)
        {
            // A missing key reads as an empty string here, and as false in GetBooleanValue.
            return Preferences.GetString(key.ToString().ToLowerInvariant(), "");
        }

        public bool GetBooleanValue(SettingsKey key)
        {
            return Preferences.GetBoolean(key.ToString().ToLowerInvariant(), false);
        }

        public void SetValue(SettingsKey key, string value)
        {
            var editor = Preferences.Edit();
            editor.PutString(key.ToString().ToLowerInvariant(), value);
            editor.Commit();
        }

        public void SetBooleanValue(SettingsKey key, bool value)
        {
            var editor = Preferences.Edit();
            editor.PutBoolean(key.ToString().ToLowerInvariant(), value);
            editor.Commit();
        }

        public void Remove(SettingsKey key)
        {
            var editor = Preferences.Edit();
            editor.Remove(key.ToString().ToLowerInvariant());
            editor.Commit();
        }
    }
}
