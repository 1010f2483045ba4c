/*
 * Stores user settings, such as the printer address ZebraPrinter reads, in a private preferences
 * file separate from InternalSettings. Keys are lowercased with the current culture's ToLower, so
 * "Key" and "key" name the same entry, and a missing key reads as an empty string.
 */
using Android.App;
using Android.Content;
using Evsator.Native;
using Evsator.Native.Settings;

namespace Evsator.Native.Settings
{
    [Component(typeof(IUserSettings))]
    public class UserSettings : IUserSettings
    {
        private static readonly ISharedPreferences Preferences;

        static UserSettings()
        {
            Preferences = Application.Context.GetSharedPreferences("user-settings", FileCreationMode.Private);
        }

        public string GetValue(string key)
        {
            return Preferences.GetString(key.ToLower(), "");
        }

        public void SetValue(string key, string value)
        {
            var editor = Preferences.Edit();
            editor.PutString(key.ToLower(), value);
            editor.Commit();
        }

        public void Remove(string key)
        {
            var editor = Preferences.Edit();
            editor.Remove(key.ToLower());
            editor.Commit();
        }
    }
}
