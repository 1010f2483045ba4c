using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Evsator.Activities;
using Evsator.Controls;

namespace Evsator.Native.Bluetooth
{
    /// <summary>
    /// Lets the user pick a paired device on BluetoothDiscoveryActivity, started for a result from
    /// the current page's activity; FindDevice completes when that result comes back.
    /// </summary>
    [Component(typeof(IBluetoothDeviceFinder))]
    public class BluetoothDeviceFinder : IBluetoothDeviceFinder
    {
        private const int FindDeviceRequestCode = 4;
        private TaskCompletionSource<bool> _deviceFound;
        private WebActivity _currentActivity;

        /// <summary>
        /// Null when the user cancelled.
        /// </summary>
        public BluetoothDevice SelectedDevice { get; private set; }

        public Task FindDevice()
        {
            _deviceFound = new TaskCompletionSource<bool>();
            _currentActivity = AppInfo.CurrentActivity;
            _currentActivity.ActivityResultComplete += OnDeviceSelected;
            _currentActivity.StartActivityForResult(new Intent(_currentActivity, typeof(BluetoothDiscoveryActivity)), FindDeviceRequestCode);
            return _deviceFound.Task;
        }

        internal void OnDeviceSelected(object sender, ActivityResultArgs e)
        {
            if (e.RequestCode != FindDeviceRequestCode)
            {
                return;
            }

            _currentActivity.ActivityResultComplete -= OnDeviceSelected;

            SelectedDevice = e.ResultCode == Result.Ok
                ? new BluetoothDevice { Name = e.Data.GetStringExtra("DeviceName"), MacAddress = e.Data.GetStringExtra("DeviceMacAddress") }
                : null;
            _deviceFound.TrySetResult(true);
        }
    }
}
