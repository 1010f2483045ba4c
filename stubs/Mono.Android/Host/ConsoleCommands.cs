// Stand-in for the phone's user and devices: each console line of DESIGN.md, run on the main thread.
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Locations;

namespace Android.Host
{
    internal static class ConsoleCommands
    {
        internal static void Execute(string line)
        {
            var words = line.Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "navigate":
                    AndroidHost.FrontWebView?.Navigate(rest);
                    break;
                case "back":
                    if (AndroidHost.WaitingIntent != null) AndroidHost.ReturnWaitingIntent(Result.Canceled);
                    else AndroidHost.Front?.OnBackPressed();
                    break;
                case "tap":
                    AndroidHost.OpenDialog?.Tap(rest);
                    break;
                case "allow":
                case "deny":
                    AndroidHost.AnswerPermission(words[0] == "allow");
                    break;
                case "pair":
                    var pair = rest.Split(' ', 2);
                    BluetoothAdapter.DefaultAdapter.Pair(pair[0], pair.Length > 1 ? pair[1] : pair[0]);
                    break;
                case "receive":
                    var receive = rest.Split(' ', 2);
                    BluetoothSocket.Receive(receive[0], (receive.Length > 1 ? receive[1] : "").Replace("\\r", "\r").Replace("\\n", "\n"));
                    break;
                case "bluetooth":
                    BluetoothAdapter.DefaultAdapter.Switch(rest == "on");
                    break;
                case "gps":
                    var numbers = rest.Split(' ').Select(double.Parse).ToArray();
                    LocationManager.Report(new Location("gps", numbers[0], numbers[1], numbers.Length > 2 ? numbers[2] : (double?)null));
                    break;
                case "camera":
                    AndroidHost.CameraPicture = rest.Length == 0 ? null : rest;
                    break;
                case "photo":
                    if (AndroidHost.WaitingIntent == null) break;
                    var output = AndroidHost.WaitingIntent.Value.Intent.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
                    File.Copy(rest, output.Path, true);
                    AndroidHost.ReturnWaitingIntent(Result.Ok);
                    break;
            }
        }
    }
}
