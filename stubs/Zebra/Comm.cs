// Stand-in for Zebra.Sdk.Comm (Zebra's Link-OS SDK, not served): an insecure Bluetooth connection
// to a printer over the host's RFCOMM socket.
using System;
using System.IO;
using Android.Bluetooth;

namespace Zebra.Sdk.Comm
{
    public class ConnectionException : Exception
    {
        public ConnectionException(string message) : base(message) { }
    }

    public abstract class ConnectionA
    {
        public abstract bool IsConnected { get; }
        public abstract void Open();
        public abstract void Write(byte[] data);
        public abstract void Close();
    }

    public class BluetoothConnectionInsecure : ConnectionA
    {
        private static readonly Java.Util.UUID SerialPort = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        private readonly string _macAddress;
        private BluetoothSocket _socket;

        public BluetoothConnectionInsecure(string macAddress) => _macAddress = macAddress;

        public override bool IsConnected => _socket?.IsConnected == true;

        public override void Open()
        {
            try
            {
                var socket = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(_macAddress).CreateInsecureRfcommSocketToServiceRecord(SerialPort);
                socket.Connect();
                _socket = socket;
            }
            catch (IOException exception)
            {
                throw new ConnectionException("Could not connect to device: " + exception.Message);
            }
        }

        public override void Write(byte[] data)
        {
            try
            {
                _socket.OutputStream.Write(data, 0, data.Length);
            }
            catch (Exception exception) when (exception is IOException || exception is NullReferenceException)
            {
                throw new ConnectionException("Write failed: " + exception.Message);
            }
        }

        public override void Close()
        {
            _socket?.Close();
            _socket = null;
        }
    }
}
