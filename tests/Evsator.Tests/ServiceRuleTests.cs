/*
 * Unit tests for the rules behind the reader, GPS, permission and Bluetooth services, each built
 * directly around in-memory doubles rather than through AppRunner. Services implements every
 * interface those classes take and records calls as short strings. Most tests compare the joined
 * Calls list with an expected sequence. Gps does the same for location managers and runs posted
 * actions inline. Page exposes WebActivity's activity-result path, so a permission answer can be
 * delivered by hand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Evsator.Controls;
using Evsator.Native;
using Evsator.Native.Bluetooth;
using Evsator.Native.Location;
using Evsator.Native.Permission;
using Evsator.Native.Rfid;
using Evsator.Native.Rfid.RFCode;
using Evsator.Native.Settings;
using Xunit;

namespace Evsator.Tests
{
    public class ServiceRuleTests
    {
        /// <summary>
        /// Stands in for every service the rules below talk to, counting the calls.
        /// </summary>
        private class Services : IRfidReaderConnectionService, ILocationService, IPermissionHandler, IBluetoothAdapter,
            ITagReadMessage, IUserSettings, IConsoleLogger, IPassiveReader, IActiveReader, ITaskRunner, IBluetoothSocketService
        {
            /// <summary>
            /// Granted is what HasPermission returns for any permission type. BluetoothOn starts
            /// true, so Bluetooth doesn't block a connection unless a test turns it off.
            /// </summary>
            public bool Granted, BluetoothOn = true;
            /// <summary>
            /// Returned as the socket's input stream. It is empty by default, so anything reading
            /// it meets the end of the stream at once.
            /// </summary>
            public Stream Input = new MemoryStream();
            public readonly List<string> Calls = new List<string>();
            public readonly List<TagReadMessageData> Tags = new List<TagReadMessageData>();
            public readonly Dictionary<string, string> UserSettings = new Dictionary<string, string>();

            public void InitiateReaderConnection(bool isIos) => Calls.Add("initiate");
            public void CloseReaderConnection() => Calls.Add("close");
            public string ConnectedReaderType => null;
            /// <summary>
            /// The public Connect and Disconnect serve every listed interface that declares them,
            /// except IActiveReader, which has explicit members below. That is why a location or
            /// passive disconnect logs "disconnect" and an active disconnect logs nothing.
            /// </summary>
            public void Connect() => Calls.Add("gps");
            public void Disconnect() => Calls.Add("disconnect");
            public bool Enable() => true;
            public void Disable() { }
            public bool HasPermission(string permissionType) => Granted;
            /// <summary>
            /// All three arguments are logged, so a test can check the request code and the
            /// suppressEducation flag as well as the permission.
            /// </summary>
            public void StartPermissionHandlerActivity(string permissionType, int permissionRequestCode, bool suppressEducation = false) => Calls.Add($"ask {permissionType} {permissionRequestCode} {suppressEducation}");
            public bool IsBluetoothEnabled() => BluetoothOn;
            public void CancelDiscovery() { }
            /// <summary>
            /// Device lookups throw NotSupportedException instead of answering.
            /// </summary>
            public AndroidBluetoothDeviceWrapper GetDeviceByMacAddress(string macAddress) => throw new NotSupportedException();
            public IEnumerable<AndroidBluetoothDeviceWrapper> GetPairedDevices() => throw new NotSupportedException();
            public void Send(IEnumerable<TagReadMessageData> data) => Tags.AddRange(data);
            /// <summary>
            /// A key never set reads as "", the same as one set to "".
            /// TheConfiguredReaderIsConnected relies on this.
            /// </summary>
            public string GetValue(string key) => UserSettings.TryGetValue(key, out var value) ? value : "";
            public void SetValue(string key, string value) => UserSettings[key] = value;
            public void Remove(string key) => UserSettings.Remove(key);
            public void Log(string message) => Calls.Add("log " + message);
            public Task InitializeAsync(string configuredReaderName) { Calls.Add("passive " + configuredReaderName); return Task.CompletedTask; }
            public void SetTagFilter(string[] rfidTags) { }
            public void ClearRfidTagFilter() { }
            /// <summary>
            /// Explicit, so the MAC-taking Connect logs "active &lt;mac&gt;" while the public
            /// Connect() logs "gps".
            /// </summary>
            void IActiveReader.Connect(string macAddress) => Calls.Add("active " + macAddress);
            void IActiveReader.Disconnect() { }
            public void StartTagReads(string[] rfidTagFilters) { }
            public void StopTagReads() { }
            /// <summary>
            /// Background work runs inline on the caller's thread, so it has finished when the call
            /// returns and the tests need no waits.
            /// </summary>
            public Task RunTaskInBackground(Func<string, Task> task, string stringParam) => task(stringParam);
            public void RunInBackground(Action<string> delegateMethod, string stringParam) => delegateMethod(stringParam);
            public void RunInBackground(Action<Stream> delegateMethod, Stream streamReaderParam) => delegateMethod(streamReaderParam);
            /// <summary>
            /// Every delay is already complete, so code that waits between steps doesn't slow the
            /// tests.
            /// </summary>
            public Task GetTaskDelay(int milliseconds) => Task.CompletedTask;
            public void CreateConnectedSocketToPairedDevice(string macAddress) { }
            public void CloseConnectedSocket() { }
            /// <summary>
            /// Each call returns a new empty stream, so anything written to the socket is dropped.
            /// </summary>
            public Stream GetSocketOutputStream() => new MemoryStream();
            public Stream GetSocketInputStream() => Input;
        }

        /// <summary>
        /// Makes a new GPS manager each time, which, like the Java object it wraps, can't be used
        /// once disposed; posted actions run at once.
        /// </summary>
        private class Gps : ILocationServicesFactory, IHandler, IResetEvent, ILocationMessage
        {
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Counts the managers created. Each new one gets the next number from 1, which appears
            /// in "updates 1" and "updates 2".
            /// </summary>
            private int _managers;

            private class Manager : ILocationManager
            {
                private readonly Gps _gps;
                private readonly int _number;
                private bool _disposed;

                public Manager(Gps gps, int number) { _gps = gps; _number = number; }
                /// <summary>
                /// Every manager call goes through Use, so any call on a disposed manager throws
                /// ObjectDisposedException.
                /// </summary>
                private void Use() { if (_disposed) throw new ObjectDisposedException("LocationManager"); }
                public Android.Locations.LocationProvider GetProvider(string provider) { Use(); return new Android.Locations.LocationProvider(); }
                public bool IsProviderEnabled(string provider) { Use(); return true; }
                public void RequestLocationUpdates(string provider, long minTime, float minDistance, Android.Locations.ILocationListener listener) { Use(); _gps.Calls.Add($"updates {_number}"); }
                public void RemoveUpdates(Android.Locations.ILocationListener listener) { Use(); _gps.Calls.Add($"remove {_number}"); }
                public void Dispose() => _disposed = true;
            }

            /// <summary>
            /// Pre-increment, so the first manager is number 1.
            /// </summary>
            public ILocationManager CreateLocationManager() => new Manager(this, ++_managers);
            public LocationListener CreateLocationListener() => new LocationListener();
            /// <summary>
            /// Runs the action at once and reports it as posted.
            /// </summary>
            public bool Post(Action action) { action(); return true; }
            public void Initialize() { }
            public void Continue() { }
            public void Wait() { }
            public double? Altitude { get; set; }
            public double? Bearing { get; set; }
            public double Error { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
            public double? Speed { get; set; }
            public void Send() { }
        }

        private class Page : WebActivity
        {
            public override string Url => "";
            /// <summary>
            /// Uses request code 2, the code the permission request carries in the "ask ... 2 True"
            /// lines.
            /// </summary>
            public void Return(Result resultCode, Intent data) => OnActivityResult(2, resultCode, data);
        }

        [Theory]
        [InlineData("H,12345678,S45\r", -45)]
        [InlineData("xxM,12345678,S7\rH,87654321,S60\r", -7)]
        [InlineData("H,87654321,S60\rH,1234567,S45\r", null)]
        public void ActiveReaderLinesGiveTheFilteredTagsNumberAndSignal(string message, int? rssi)
        {
            var services = new Services();
            var processor = new MessageProcessor(services);
            processor.SetRfidTagFilters(new[] { "TAG-12345678-X" });

            processor.ProcessMessage(message);

            Assert.Equal(rssi == null ? new string[0] : new[] { $"12345678 {rssi} Active" }, services.Tags.Select(t => $"{t.Id} {t.Rssi} {t.TagType}"));
        }

        [Fact]
        public void ActiveReaderTextIsHeldUntilALineCanBeWhole()
        {
            // A line is processed only once its \r arrives. "H,123456" alone sends nothing.
            // "78,S45\r" completes it, and "M,1234" is held until "5678,S50\r" completes the
            // second line.
            var services = new Services();
            var processor = new MessageProcessor(services);
            processor.SetRfidTagFilters(new[] { "12345678" });

            processor.ProcessMessage("H,123456");
            Assert.Empty(services.Tags);
            processor.ProcessMessage("78,S45\rM,1234");
            Assert.Single(services.Tags);
            processor.ProcessMessage("5678,S50\r");
            Assert.Equal(new[] { -45, -50 }, services.Tags.Select(t => (int)t.Rssi));
        }

        [Fact]
        public async Task TheActiveReaderStopsListeningWhenTheReaderEndsTheStream()
        {
            // Input holds one complete line and then ends, so the read loop sees the end of the
            // stream after one tag.
            var services = new Services { Input = new MemoryStream(Encoding.ASCII.GetBytes("H,12345678,S45\r")) };
            var reader = new ActiveReader(services, services, new MessageProcessor(services), services);

            // StartTagReads runs on a pool thread so that the test can time it.
            var reads = Task.Run(() => reader.StartTagReads(new[] { "12345678" }));
            // WhenAny returns whichever task finishes first. If the 5-second delay wins, reading
            // is still blocked after the stream ended, and Same fails.
            Assert.Same(reads, await Task.WhenAny(reads, Task.Delay(5000)));
            Assert.Single(services.Tags);
        }

        [Fact]
        public void TheGpsConnectsAgainAfterADisconnect()
        {
            var gps = new Gps();
            var service = new LocationService(gps, new Services(), gps, gps, gps);

            service.Connect();
            service.Disconnect();
            service.Connect();

            // Connect, Disconnect and Connect must give manager 1 and then a new manager 2.
            // Reusing disposed manager 1 would throw in Use, and "updates 2" would not appear.
            Assert.Equal("updates 1|remove 1|updates 2", string.Join("|", gps.Calls));
        }

        [Theory]
        [InlineData(true, null, false, true, "initiate|gps")]
        [InlineData(false, Result.Ok, true, true, "ask android.permission.ACCESS_FINE_LOCATION 2 True|initiate|gps")]
        [InlineData(false, Result.Ok, true, false, "ask android.permission.ACCESS_FINE_LOCATION 2 True|gps")]
        [InlineData(false, Result.Ok, false, true, "ask android.permission.ACCESS_FINE_LOCATION 2 True")]
        [InlineData(false, Result.Canceled, null, true, "ask android.permission.ACCESS_FINE_LOCATION 2 True")]
        public void ServicesConnectOnlyOnceTheLocationPermissionIsGranted(bool granted, Result? result, bool? grant, bool bluetoothOn, string calls)
        {
            var services = new Services { Granted = granted, BluetoothOn = bluetoothOn };
            var page = new Page();
            var starter = new ApplicationServiceStarter(services, services, services, services);

            starter.StartRfidAndLocationServices(page);
            if (result != null)
            {
                var data = grant == null ? null : new Intent().PutExtra("GrantResult", grant.Value);
                page.Return(result.Value, data);
                // The same result is delivered twice, yet each expected sequence holds at most one
                // initiate and one gps. A repeated answer must not start the services again.
                page.Return(result.Value, data);
            }

            Assert.Equal(calls, string.Join("|", services.Calls));
        }

        [Theory]
        [InlineData(12, "initiate")]
        [InlineData(10, "close")]
        [InlineData(11, "")]
        [InlineData(13, "")]
        public void BluetoothStateChangesOpenOrCloseTheReader(int state, string calls)
        {
            var services = new Services();

            new BluetoothStateReceiver(services).OnReceive(null, new Intent(Android.Bluetooth.BluetoothAdapter.ActionStateChanged).PutExtra(Android.Bluetooth.BluetoothAdapter.ExtraState, state));

            Assert.Equal(calls, string.Join("|", services.Calls));
        }

        [Theory]
        [InlineData("", "00:01", "R", false, null, "log Bluetooth tag reader is not configured.")]
        [InlineData("active", "", "R", false, null, "log Bluetooth tag reader is not configured.")]
        [InlineData("passive", "00:01", "", false, null, "log Bluetooth tag reader is not configured.")]
        [InlineData("passive", "00:01", "R", false, "passive", "passive R")]
        [InlineData("other", "00:01", "R", false, "active", "active 00:01")]
        [InlineData("", "", "", true, "passive", "passive ")]
        public void TheConfiguredReaderIsConnected(string type, string mac, string name, bool isV2, string connected, string calls)
        {
            var services = new Services();
            services.SetValue("tagReaderType", type);
            services.SetValue("tagReaderMacAddress", mac);
            services.SetValue("tagReaderName", name);
            var settings = new MemorySettings();
            settings.SetBooleanValue(SettingsKey.IsV2Registration, isV2);
            var connection = new RfidReaderConnectionService(settings, services, services, services, services, services);

            connection.InitiateReaderConnection(false);

            Assert.Equal(connected, connection.ConnectedReaderType);
            Assert.Equal(calls, string.Join("|", services.Calls));
        }

        [Fact]
        public void WithoutAnActiveReaderClosingDisconnectsThePassiveOne()
        {
            var services = new Services();

            // Default settings and no earlier connect. Closing logs first, then calls the public
            // Disconnect, the only Disconnect here that records "disconnect".
            new RfidReaderConnectionService(new MemorySettings(), services, services, services, services).CloseReaderConnection();

            Assert.Equal("log Closing reader connection...|disconnect", string.Join("|", services.Calls));
        }
    }
}
