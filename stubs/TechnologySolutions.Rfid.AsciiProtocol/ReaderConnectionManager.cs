// Stand-in for TechnologySolutions.Rfid.AsciiProtocol.Extensions (not served): the readers are the
// paired Bluetooth devices, a connection is the host's RFCOMM socket and its transport writes and
// reads ASCII lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;

namespace TechnologySolutions.Rfid.AsciiProtocol.Extensions
{
    public enum ReaderConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }

    public interface INamedReader
    {
        string DisplayName { get; }
    }

    public class ConnectionStateChangedEventArgs : EventArgs
    {
        public ConnectionStateChangedEventArgs(ReaderConnectionState connectionState, INamedReader reader)
        {
            ConnectionState = connectionState;
            Reader = reader;
        }

        public ReaderConnectionState ConnectionState { get; }
        public INamedReader Reader { get; }
    }

    public interface IReaderConnectionManager
    {
        event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        bool IsConnected { get; }
        INamedReader ConnectedReader { get; }
        IAsciiSerialTransport ConnectionTransport { get; }
        Task<IEnumerable<INamedReader>> ListAvailableReadersAsync();
        Task ConnectAsync(INamedReader reader);
        void Disconnect();
    }

    public class ReaderConnectionManager : IReaderConnectionManager
    {
        private static readonly Java.Util.UUID SerialPort = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        private SocketTransport _transport;

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;

        public bool IsConnected => _transport != null;
        public INamedReader ConnectedReader { get; private set; }
        public IAsciiSerialTransport ConnectionTransport => _transport;

        public Task<IEnumerable<INamedReader>> ListAvailableReadersAsync()
        {
            return Task.FromResult<IEnumerable<INamedReader>>(BluetoothAdapter.DefaultAdapter.BondedDevices.Select(d => new NamedReader(d)).ToList());
        }

        public Task ConnectAsync(INamedReader reader)
        {
            var device = ((NamedReader)reader ?? throw new ArgumentNullException(nameof(reader))).Device;
            var socket = device.CreateRfcommSocketToServiceRecord(SerialPort);
            socket.Connect();
            ConnectedReader = reader;
            _transport = new SocketTransport(socket, () => Lost(reader));
            ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(ReaderConnectionState.Connected, reader));
            return Task.CompletedTask;
        }

        public void Disconnect()
        {
            var transport = _transport;
            if (transport == null) return;
            ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(ReaderConnectionState.Disconnecting, ConnectedReader));
            _transport = null;
            transport.Close();
            ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(ReaderConnectionState.Disconnected, ConnectedReader));
        }

        private void Lost(INamedReader reader)
        {
            if (_transport == null) return;
            _transport = null;
            ConnectionStateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(ReaderConnectionState.Disconnected, reader));
        }

        private class NamedReader : INamedReader
        {
            internal NamedReader(BluetoothDevice device) => Device = device;
            internal BluetoothDevice Device { get; }
            public string DisplayName => Device.Name;
        }

        /// <summary>
        /// Writes lines ending in CR LF and raises each line read, on a reading thread of its own.
        /// </summary>
        private class SocketTransport : IAsciiSerialTransport
        {
            private readonly BluetoothSocket _socket;

            internal SocketTransport(BluetoothSocket socket, Action lost)
            {
                _socket = socket;
                new Thread(() => Read(lost)) { IsBackground = true }.Start();
            }

            public event EventHandler<string> LineReceived;

            public void WriteLine(string line)
            {
                var bytes = Encoding.ASCII.GetBytes(line + "\r\n");
                _socket.OutputStream.Write(bytes, 0, bytes.Length);
            }

            internal void Close() => _socket.Close();

            private void Read(Action lost)
            {
                var line = new StringBuilder();
                var buffer = new byte[256];
                try
                {
                    while (true)
                    {
                        var count = _socket.InputStream.Read(buffer, 0, buffer.Length);
                        foreach (var c in Encoding.ASCII.GetString(buffer, 0, count))
                        {
                            if (c == '\r') continue;
                            if (c != '\n') { line.Append(c); continue; }
                            LineReceived?.Invoke(this, line.ToString());
                            line.Clear();
                        }
                    }
                }
                catch (IOException)
                {
                    lost();
                }
            }
        }
    }
}
