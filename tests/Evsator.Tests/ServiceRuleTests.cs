using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            ITagReadMessage, IUserSettings, IConsoleLogger, IPassiveReader, IActiveReader, ITaskRunner
        {
            public bool Granted, BluetoothOn = true;
            public readonly List<string> Calls = new List<string>();
            public readonly List<TagReadMessageData> Tags = new List<TagReadMessageData>();
            public readonly Dictionary<string, string> UserSettings = new Dictionary<string, string>();

            public void InitiateReaderConnection(bool isIos) => Calls.Add("initiate");
            public void CloseReaderConnection() => Calls.Add("close");
            public string ConnectedReaderType => null;
            public void Connect() => Calls.Add("gps");
            public void Disconnect() => Calls.Add("disconnect");
            public bool Enable() => true;
            public void Disable() { }
            public bool HasPermission(string permissionType) => Granted;
            public void StartPermissionHandlerActivity(string permissionType, int permissionRequestCode, bool suppressEducation = false) => Calls.Add($"ask {permissionType} {permissionRequestCode} {suppressEducation}");
            public bool IsBluetoothEnabled() => BluetoothOn;
            public void CancelDiscovery() { }
            public AndroidBluetoothDeviceWrapper GetDeviceByMacAddress(string macAddress) => throw new NotSupportedException();
            public IEnumerable<AndroidBluetoothDeviceWrapper> GetPairedDevices() => throw new NotSupportedException();
            public void Send(IEnumerable<TagReadMessageData> data) => Tags.AddRange(data);
            public string GetValue(string key) => UserSettings.TryGetValue(key, out var value) ? value : "";
            public void SetValue(string key, string value) => UserSettings[key] = value;
            public void Remove(string key) => UserSettings.Remove(key);
            public void Log(string message) => Calls.Add("log " + message);
            public Task InitializeAsync(string configuredReaderName) { Calls.Add("passive " + configuredReaderName); return Task.CompletedTask; }
            public void SetTagFilter(string[] rfidTags) { }
            public void ClearRfidTagFilter() { }
            void IActiveReader.Connect(string macAddress) => Calls.Add("active " + macAddress);
            void IActiveReader.Disconnect() { }
            public void StartTagReads(string[] rfidTagFilters) { }
            public void StopTagReads() { }
            public Task RunTaskInBackground(Func<string, Task> task, string stringParam) => task(stringParam);
            public void RunInBackground(Action<string> delegateMethod, string stringParam) => delegateMethod(stringParam);
            public void RunInBackground(Action<Stream> delegateMethod, Stream streamReaderParam) => delegateMethod(streamReaderParam);
            public Task GetTaskDelay(int milliseconds) => Task.CompletedTask;
        }

        private class Page : WebActivity
        {
            public override string Url => "";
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
            var services = new Services();
            var processor = new MessageProcessor(services);
            processor.SetRfidTagFilters(new[] { "12345678" });

            processor.ProcessMessage("H,123456");
            Assert.Empty(services.Tags);
            processor.ProcessMessage("78,S45\r");
            Assert.Single(services.Tags);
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
    }
}
