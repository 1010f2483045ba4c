/*
 * Wraps a framework Bluetooth device so that other code can read its name and address and open an
 * RFCOMM socket without handling the Android type itself.
 */
namespace Evsator.Native.Bluetooth
{
    /// <summary>
    /// A remote Bluetooth device as the app sees it.
    /// </summary>
    public class AndroidBluetoothDeviceWrapper
    {
        private readonly global::Android.Bluetooth.BluetoothDevice _innerDevice;

        public AndroidBluetoothDeviceWrapper(global::Android.Bluetooth.BluetoothDevice innerDevice)
        {
            _innerDevice = innerDevice;
        }

        public string Name => _innerDevice.Name;

        public string Address => _innerDevice.Address;

        /// <summary>
        /// The socket comes back unconnected; BluetoothSocketService calls Connect on it.
        /// </summary>
        public global::Android.Bluetooth.BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
        {
            return _innerDevice.CreateRfcommSocketToServiceRecord(uuid);
        }
    }
}
