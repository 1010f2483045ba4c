// Stand-in for Android.OS, .Net, .Provider, .Runtime and .Media (Mono.Android): the
// main looper's handler, bundles, the build version, the vibrator, external storage, file uris and tones.
using System;
using System.Collections.Generic;
using Android.Host;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void PutInt(string key, int value) => Values[key] = value;
        public void PutString(string key, string value) => Values[key] = value;
        public void PutBoolean(string key, bool value) => Values[key] = value;
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }

        public bool Post(Action action)
        {
            AndroidHost.Post(action);
            return true;
        }
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This stub always reports API level 29 (Q), whereas Android reports the API level of
            /// the device it runs on.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public class VibrationEffect : Java.Lang.Object
    {
        internal long Milliseconds;

        /// <summary>
        /// The amplitude is ignored in this stub, unlike Android, which uses it as the strength of
        /// the vibration.
        /// </summary>
        public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect { Milliseconds = milliseconds };
    }

    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds) => AndroidHost.Print($"vibrate {milliseconds}");
        public void Vibrate(VibrationEffect effect) => Vibrate(effect.Milliseconds);
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";

        /// <summary>
        /// This stub always reports mounted, whereas Android reports the actual state of the
        /// external storage.
        /// </summary>
        public static string ExternalStorageState => MediaMounted;
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.Content.IParcelable
    {
        private Uri(string path) => Path = path;

        public string Path { get; }

        public static Uri FromFile(Java.IO.File file) => new Uri(file.AbsolutePath);

        public override string ToString() => "file://" + Path;
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Media
{
    public enum Stream
    {
        Notification = 5
    }

    public enum Tone
    {
        PropBeep = 24,
        PropAck = 25,
        PropNack = 26
    }

    public class ToneGenerator : Java.Lang.Object
    {
        public ToneGenerator(Stream streamType, int volume) { }

        public bool StartTone(Tone toneType, int durationMs)
        {
            Android.Host.AndroidHost.Print($"tone {toneType} {durationMs}");
            return true;
        }
    }
}
