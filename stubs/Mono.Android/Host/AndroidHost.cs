// Stand-in for the Android host (Mono.Android and the phone): one main thread with a queue, the
// activity manager, resources, permissions, dialogs and devices, driven by console lines and
// printing what a phone would show (see DESIGN.md).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Android.Webkit;

namespace Android.Host
{
    public static class AndroidHost
    {
        private static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        private static readonly object OutputLock = new object();
        private static TextWriter _output;
        private static Thread _mainThread;
        private static bool _inputEnded;
        private static int _pending;
        internal static int DeviceReads;
        private static Type _resource;

        internal static readonly List<Activity> Activities = new List<Activity>();
        internal static readonly HashSet<string> Granted = new HashSet<string>();
        internal static readonly Dictionary<string, int> Denials = new Dictionary<string, int>();
        internal static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter, Context Context)> Receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();
        private static (Activity Activity, string[] Permissions, int RequestCode)? _permissionRequest;
        internal static AlertDialog OpenDialog;
        internal static (Activity Caller, Intent Intent, int RequestCode)? WaitingIntent;

        public static string DataFolder { get; private set; }
        public static string AppFolder { get; private set; }
        public static string CameraPicture { get; internal set; }
        internal static bool IsMainThread => Thread.CurrentThread == _mainThread;
        internal static Activity Front => Activities.LastOrDefault();

        /// <summary>
        /// Starts the app with its launcher activity on a data folder, reads console lines until
        /// the input ends or no activity is left, and returns then.
        /// </summary>
        public static void Run(Type launcher, string dataFolder, TextReader input, TextWriter output)
        {
            _output = output;
            DataFolder = Path.GetFullPath(dataFolder);
            AppFolder = Path.GetDirectoryName(launcher.Assembly.Location);
            Directory.CreateDirectory(Path.Combine(DataFolder, "Documents"));
            Directory.CreateDirectory(Path.Combine(DataFolder, "shared_prefs"));
            Environment.SetEnvironmentVariable("HOME", DataFolder);
            Preload(launcher.Assembly, new HashSet<string>());
            _resource = launcher.Assembly.GetTypes().First(t => t.Name == "Resource" && !t.IsNested);
            Application.Context = new Application();

            _mainThread = new Thread(MainLoop) { Name = "main" };
            _mainThread.Start();
            Post(() => Start(null, new Intent(Application.Context, launcher), -1));
            new Thread(() => ReadConsole(input)) { IsBackground = true }.Start();
            _mainThread.Join();
            output.Flush();
        }

        private static void Preload(Assembly assembly, HashSet<string> loaded)
        {
            foreach (var name in assembly.GetReferencedAssemblies())
            {
                if (!loaded.Add(name.FullName)) continue;
                try { Preload(Assembly.Load(name), loaded); } catch (IOException) { }
            }
        }

        private static void ReadConsole(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("sleep ")) { Thread.Sleep(int.Parse(line.Substring(6))); continue; }
                var command = line;
                WaitIdle();
                Post(() => ConsoleCommands.Execute(command));
            }
            WaitIdle();
            Post(() => _inputEnded = true);
        }

        /// <summary>
        /// A user acts on what the screen shows, so each line waits, for ten seconds at the most,
        /// until the main thread has nothing left to do and no background work runs, but for
        /// reads that wait for a device.
        /// </summary>
        private static void WaitIdle()
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (DateTime.UtcNow < until && (Volatile.Read(ref _pending) > 0 || BackgroundBusy)) Thread.Sleep(10);
        }

        private static bool BackgroundBusy
        {
            get
            {
                ThreadPool.GetMaxThreads(out var max, out _);
                ThreadPool.GetAvailableThreads(out var available, out _);
                return ThreadPool.PendingWorkItemCount > 0 || max - available > Volatile.Read(ref DeviceReads);
            }
        }

        private static void MainLoop()
        {
            while (true)
            {
                Action action;
                if (_inputEnded || Activities.Count == 0)
                {
                    // A finish and the start that follows it may come from another thread one after
                    // the other, so the host waits a moment before it counts itself idle.
                    if (!Queue.TryTake(out action, 300)) return;
                }
                else
                {
                    action = Queue.Take();
                }
                Run(action);
                Interlocked.Decrement(ref _pending);
            }
        }

        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                // An exception from a posted action is printed as a crash line and the main loop
                // goes on, where on Android an uncaught exception on the main thread ends the
                // app's process.
                var inner = exception is TargetInvocationException && exception.InnerException != null ? exception.InnerException : exception;
                Print("crash " + inner.GetType().FullName + ": " + inner.Message.Replace("\n", " "));
            }
        }

        public static void Post(Action action)
        {
            Interlocked.Increment(ref _pending);
            Queue.Add(action);
        }

        public static void Print(string line)
        {
            lock (OutputLock)
            {
                _output.WriteLine(line);
                _output.Flush();
            }
        }

        internal static string Escape(string text) => text?.Replace("\r", "\\r").Replace("\n", "\\n");

        // Activities

        internal static void Start(Activity caller, Intent intent, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                // An intent without an activity class is never resolved here: it is printed, and
                // only an image capture is kept to be answered from the console, where Android
                // would start a matching app or throw ActivityNotFoundException.
                Print($"intent {intent.Action} {intent.Data} {intent.Type}".TrimEnd());
                if (intent.Action == Android.Provider.MediaStore.ActionImageCapture) WaitingIntent = (caller, intent, requestCode);
                return;
            }

            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            Front?.Pause();
            Activities.Add(activity);
            Print($"activity {activity.GetType().Name} created");
            activity.Create();
            if (!activity.IsFinishing) activity.Resume();
        }

        internal static void Finish(Activity activity)
        {
            if (!Activities.Contains(activity)) return;
            var wasFront = activity == Front;
            activity.Pause();
            Activities.Remove(activity);
            Print($"activity {activity.GetType().Name} finished");
            var caller = activity.Caller;
            if (caller != null && activity.RequestCode >= 0 && Activities.Contains(caller))
            {
                var extras = activity.ResultData?.Extras.Select(e => $" {e.Key}={Format(e.Value)}");
                Print($"result {activity.GetType().Name} {activity.ResultCode}{string.Concat(extras ?? new string[0])}");
                caller.ActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            }
            if (wasFront) Front?.Resume();
        }

        internal static void ReturnWaitingIntent(Result result)
        {
            var waiting = WaitingIntent.Value;
            WaitingIntent = null;
            Print($"result {waiting.Intent.Action} {result}");
            waiting.Caller?.ActivityResult(waiting.RequestCode, result, null);
        }

        private static string Format(object value)
        {
            switch (value)
            {
                case bool flag: return flag ? "true" : "false";
                case string[] items: return string.Join(",", items);
                default: return value?.ToString();
            }
        }

        // Permissions

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            if (permissions.All(Granted.Contains))
            {
                Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
                return;
            }
            // As on a phone, a second request while one waits for its answer is ignored.
            if (_permissionRequest != null) return;
            _permissionRequest = (activity, permissions, requestCode);
            foreach (var permission in permissions.Where(p => !Granted.Contains(p)))
            {
                Print($"permission {permission}?");
            }
        }

        internal static void AnswerPermission(bool allow)
        {
            if (_permissionRequest == null) return;
            var request = _permissionRequest.Value;
            _permissionRequest = null;
            // One answer grants or denies every permission of the request together, where Android
            // asks the user about each permission group in turn.
            foreach (var permission in request.Permissions)
            {
                if (allow) Granted.Add(permission);
                else if (!Granted.Contains(permission)) Denials[permission] = Denials.TryGetValue(permission, out var count) ? count + 1 : 1;
            }
            var results = request.Permissions.Select(p => Granted.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
            request.Activity.OnRequestPermissionsResult(request.RequestCode, request.Permissions, results);
        }

        // Resources

        internal static string ResourceName(string kind, int id)
        {
            var type = _resource.GetNestedType(kind);
            return type?.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == id)?.Name
                   ?? throw new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x}");
        }

        internal static int ResourceId(string kind, string name)
        {
            var field = _resource.GetNestedType(kind)?.GetField(name);
            return field != null ? (int)field.GetRawConstantValue() : 0;
        }

        internal static string ResourcePath(params string[] parts) => Path.Combine(new[] { AppFolder, "Resources" }.Concat(parts).ToArray());

        internal static IEnumerable<View> Descendants(View view)
        {
            if (view == null) yield break;
            yield return view;
            if (view is ViewGroup group)
            {
                foreach (var child in group.Children.ToArray())
                {
                    foreach (var descendant in Descendants(child)) yield return descendant;
                }
            }
        }

        /// <summary>
        /// The page the user sees: a screen without a web view (a translucent one) leaves the page
        /// below it in view.
        /// </summary>
        internal static WebView FrontWebView => Activities.AsEnumerable().Reverse().Select(a => Descendants(a.ContentView).OfType<WebView>().FirstOrDefault()).FirstOrDefault(w => w != null);
    }
}
