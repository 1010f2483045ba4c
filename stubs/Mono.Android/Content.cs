// Stand-in for Android.Content and Android.Content.PM/Res (Mono.Android): contexts, intents and
// their extras, broadcast receivers, shared preferences kept in the data folder, assets and
// string resources of the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string VibratorService = "vibrator";
        private static readonly Dictionary<string, SharedPreferences> Preferences = new Dictionary<string, SharedPreferences>();

        public Context ApplicationContext => Application.Context;
        public AssetManager Assets { get; } = new AssetManager();
        public Resources Resources { get; } = new Resources();

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                // Only the vibrator and location names give a service here, and each call makes a
                // new object; any other name gives null, while Android serves many more system
                // services.
                case VibratorService: return new Vibrator();
                case LocationService: return new Android.Locations.LocationManager();
                default: return null;
            }
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (Preferences)
            {
                if (!Preferences.TryGetValue(name, out var preferences))
                {
                    // The mode argument is ignored here, and the values are kept as a JSON file,
                    // where Android writes an XML file to shared_prefs.
                    Preferences[name] = preferences = new SharedPreferences(Path.Combine(AndroidHost.DataFolder, "shared_prefs", name + ".json"));
                }
                return preferences;
            }
        }

        public Java.IO.File GetExternalFilesDir(string type)
        {
            var path = Path.Combine(AndroidHost.DataFolder, "external", type ?? "");
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartActivity(Intent intent) => AndroidHost.Post(() => AndroidHost.Start(this as Activity, intent, -1));

        /// <summary>
        /// Every permission reads as denied until the console grants it, even those that Android
        /// grants at install time.
        /// </summary>
        public Permission CheckSelfPermission(string permission) => AndroidHost.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (AndroidHost.Receivers) AndroidHost.Receivers.Add((receiver, filter, this));
            // This always returns null here, while Android returns the current sticky broadcast
            // that matches the filter, if there is one.
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (AndroidHost.Receivers)
            {
                if (AndroidHost.Receivers.RemoveAll(r => r.Receiver == receiver) == 0) throw new Java.Lang.IllegalArgumentException("Receiver not registered");
            }
        }

        internal static void SendBroadcast(Intent intent)
        {
            (BroadcastReceiver Receiver, IntentFilter Filter, Context Context)[] receivers;
            lock (AndroidHost.Receivers) receivers = AndroidHost.Receivers.Where(r => r.Filter.Action == intent.Action).ToArray();
            // Receivers run at once on the calling thread here, while Android delivers a broadcast
            // later on the main thread.
            foreach (var registration in receivers) registration.Receiver.OnReceive(registration.Context, intent);
        }
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public interface IParcelable
    {
    }

    public interface IDialogInterface
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;
        public int Which { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) => Action = action;
        public Intent(Context context, Type type) => ComponentType = type;

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        internal Type ComponentType { get; }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public Intent PutExtras(Bundle extras)
        {
            foreach (var entry in extras.Values) Extras[entry.Key] = entry.Value;
            return this;
        }

        private Intent Put(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => Extras.TryGetValue(name, out var value) ? value as string : null;
        public string[] GetStringArrayExtra(string name) => Extras.TryGetValue(name, out var value) ? value as string[] : null;
        public int GetIntExtra(string name, int defaultValue) => Extras.TryGetValue(name, out var value) && value is int number ? number : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.TryGetValue(name, out var value) && value is bool flag ? flag : defaultValue;
        public IParcelable GetParcelableExtra(string name) => Extras.TryGetValue(name, out var value) ? value as IParcelable : null;

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) => Action = action;
        internal string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
    }

    internal class SharedPreferences : ISharedPreferences
    {
        private readonly string _path;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal SharedPreferences(string path)
        {
            _path = path;
            if (!File.Exists(path)) return;
            foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
            {
                _values[entry.Key] = entry.Value.ValueKind == JsonValueKind.String ? entry.Value.GetString() : (object)entry.Value.GetBoolean();
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (_values) return _values.TryGetValue(key, out var value) ? (string)value : defValue;
        }

        public bool GetBoolean(string key, bool defValue)
        {
            lock (_values) return _values.TryGetValue(key, out var value) ? (bool)value : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences _preferences;
            private readonly List<Action<Dictionary<string, object>>> _changes = new List<Action<Dictionary<string, object>>>();

            internal Editor(SharedPreferences preferences) => _preferences = preferences;

            public ISharedPreferencesEditor PutString(string key, string value) => Change(v => v[key] = value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Change(v => v[key] = value);
            public ISharedPreferencesEditor Remove(string key) => Change(v => v.Remove(key));

            private ISharedPreferencesEditor Change(Action<Dictionary<string, object>> change)
            {
                _changes.Add(change);
                return this;
            }

            public bool Commit()
            {
                lock (_preferences._values)
                {
                    _changes.ForEach(change => change(_preferences._values));
                    File.WriteAllText(_preferences._path, JsonSerializer.Serialize(_preferences._values));
                }
                // This always returns true here, and a failed write throws from File.WriteAllText
                // instead, where Android's commit returns false.
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum LaunchMode
    {
        SingleInstance = 3
    }

    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1,
        Keyboard = 16,
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum ScreenOrientation
    {
        FullUser = 13
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            var path = Path.Combine(AndroidHost.AppFolder, "Assets", fileName);
            if (!File.Exists(path)) throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }
    }

    public class Resources : Java.Lang.Object
    {
        public string GetString(int id)
        {
            var name = AndroidHost.ResourceName("String", id);
            var strings = XDocument.Load(AndroidHost.ResourcePath("values", "strings.xml"));
            // A name missing from strings.xml makes First throw InvalidOperationException here,
            // not Resources.NotFoundException as on Android, and the file is loaded again on every
            // call.
            return strings.Root.Elements("string").First(e => (string)e.Attribute("name") == name).Value;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
