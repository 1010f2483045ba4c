using System.IO;
using Android.Bluetooth;
using Java.Util;

namespace Evsator.Native.Bluetooth
{
    /// <summary>
    /// A single instance, so the one connected socket is shared by whoever uses the service.
    /// </summary>
    [Component(typeof(IBluetoothSocketService), Lifetime = ComponentLifetime.SingleInstance)]
    public class BluetoothSocketService : IBluetoothSocketService
    {
        /// <summary>
        /// The serial port profile, which the readers speak.
        /// </summary>
        private static readonly UUID SerialPortProfile = UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        private readonly IBluetoothAdapter _bluetoothAdapter;
        private BluetoothSocket _socket;

        public BluetoothSocketService(IBluetoothAdapter bluetoothAdapter)
        {
            _bluetoothAdapter = bluetoothAdapter;
        }

        public void CreateConnectedSocketToPairedDevice(string macAddress)
        {
            // Discovery slows a connection down, so it is cancelled first.
            _bluetoothAdapter.CancelDiscovery();
            var device = _bluetoothAdapter.GetDeviceByMacAddress(macAddress);
            // Kept before Connect, so a socket that failed to connect reports streams that can't
            // be used.
            _socket = device.CreateRfcommSocketToServiceRecord(SerialPortProfile);
            _socket.Connect();
        }

        public void CloseConnectedSocket()
        {
            _socket?.Close();
            _socket = null;
        }

        public Stream GetSocketOutputStream()
        {
            return _socket?.OutputStream;
        }

        public Stream GetSocketInputStream()
        {
            return _socket?.InputStream;
        }
    }
}
