// Stand-in for Android.Locations and Android.Bluetooth (Mono.Android): a GPS provider fed by the
// console's `gps` lines, and a Bluetooth adapter with the devices the console pairs, whose RFCOMM
// sockets print what the app writes and carry what the console's `receive` lines send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class LocationProvider : Java.Lang.Object
    {
    }

    public class Location : Java.Lang.Object
    {
        internal Location(string provider, double latitude, double longitude, double? accuracy)
        {
            Latitude = latitude;
            Longitude = longitude;
            HasAccuracy = accuracy.HasValue;
            Accuracy = (float)accuracy.GetValueOrDefault();
        }

        public double Latitude { get; }
        public double Longitude { get; }
        public bool HasAccuracy { get; }
        public float Accuracy { get; }
        /// <summary>
        /// Speed, altitude and bearing are always absent and zero here, while a fix on Android can
        /// carry them.
        /// </summary>
        public bool HasSpeed => false;
        public float Speed => 0;
        public bool HasAltitude => false;
        public double Altitude => 0;
        public bool HasBearing => false;
        public float Bearing => 0;
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        private static readonly List<ILocationListener> Listeners = new List<ILocationListener>();

        /// <summary>
        /// Only the gps provider exists here and it is always enabled, while Android has other
        /// providers and the user can turn location off.
        /// </summary>
        public LocationProvider GetProvider(string provider) => provider == GpsProvider ? new LocationProvider() : null;

        public bool IsProviderEnabled(string provider) => provider == GpsProvider;

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // The provider, minTime and minDistance are ignored, no location permission is
            // checked, and a listener added twice is called twice. Android throws
            // SecurityException without the permission and replaces an earlier request from the
            // same listener.
            lock (Listeners) Listeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (Listeners) Listeners.Remove(listener);
        }

        internal static void Report(Location location)
        {
            ILocationListener[] listeners;
            lock (Listeners) listeners = Listeners.ToArray();
            foreach (var listener in listeners) listener.OnLocationChanged(location);
        }
    }
}

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
        private readonly List<BluetoothDevice> _paired = new List<BluetoothDevice>();

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public bool IsEnabled { get; private set; } = true;

        public ICollection<BluetoothDevice> BondedDevices
        {
            get { lock (_paired) return _paired.ToList(); }
        }

        public bool CancelDiscovery() => true;

        public BluetoothDevice GetRemoteDevice(string address)
        {
            // Any string is taken as an address here, while Android throws
            // IllegalArgumentException for one that is not a valid Bluetooth address.
            lock (_paired) return _paired.FirstOrDefault(d => d.Address == address) ?? new BluetoothDevice(address, null);
        }

        internal bool IsPaired(string address)
        {
            lock (_paired) return _paired.Any(d => d.Address == address);
        }

        internal void Pair(string address, string name)
        {
            lock (_paired)
            {
                _paired.RemoveAll(d => d.Address == address);
                _paired.Add(new BluetoothDevice(address, name));
            }
        }

        internal void Switch(bool on)
        {
            IsEnabled = on;
            if (!on) BluetoothSocket.DropAll();
            var intent = new Intent(ActionStateChanged);
            // Only the final state is broadcast, 12 for on and 10 for off. Android also sends the
            // turning-on and turning-off states and a previous-state extra.
            intent.PutExtra(ExtraState, on ? 12 : 10);
            Context.SendBroadcast(intent);
        }
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }
        public string Name { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(Address);

        public BluetoothSocket CreateInsecureRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(Address);
    }

    public class BluetoothSocket : Java.Lang.Object
    {
        private static readonly List<BluetoothSocket> Open = new List<BluetoothSocket>();
        private readonly string _address;
        private readonly SocketStream _input;
        private readonly SocketStream _output;

        internal BluetoothSocket(string address)
        {
            _address = address;
            _input = new SocketStream(this, null);
            _output = new SocketStream(this, address);
        }

        public bool IsConnected { get; private set; }
        public Stream InputStream => _input;
        public Stream OutputStream => _output;

        public void Connect()
        {
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled || !BluetoothAdapter.DefaultAdapter.IsPaired(_address))
            {
                throw new Java.IO.IOException("read failed, socket might closed or timeout, read ret: -1");
            }
            IsConnected = true;
            lock (Open) Open.Add(this);
        }

        public void Close()
        {
            if (!IsConnected) return;
            Drop();
            AndroidHost.Print($"bluetooth {_address} closed");
        }

        private void Drop()
        {
            IsConnected = false;
            lock (Open) Open.Remove(this);
            _input.Close();
        }

        internal static void DropAll()
        {
            lock (Open) Open.ToList().ForEach(socket => socket.Drop());
        }

        internal static void Receive(string address, string text)
        {
            BluetoothSocket socket;
            lock (Open) socket = Open.LastOrDefault(s => s._address == address);
            socket?._input.Feed(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>
        /// The input side blocks its reader until bytes arrive; the output side prints each write.
        /// </summary>
        private class SocketStream : Stream
        {
            private readonly BluetoothSocket _socket;
            private readonly string _printAs;
            private readonly Queue<byte> _bytes = new Queue<byte>();

            internal SocketStream(BluetoothSocket socket, string printAs)
            {
                _socket = socket;
                _printAs = printAs;
            }

            public override bool CanRead => _printAs == null && _socket.IsConnected;
            public override bool CanWrite => _printAs != null && _socket.IsConnected;
            public override bool CanSeek => false;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            internal void Feed(byte[] bytes)
            {
                lock (_bytes)
                {
                    foreach (var b in bytes) _bytes.Enqueue(b);
                    Monitor.PulseAll(_bytes);
                }
            }

            public override void Close()
            {
                lock (_bytes) Monitor.PulseAll(_bytes);
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                lock (_bytes)
                {
                    Interlocked.Increment(ref AndroidHost.DeviceReads);
                    while (_bytes.Count == 0 && _socket.IsConnected) Monitor.Wait(_bytes);
                    Interlocked.Decrement(ref AndroidHost.DeviceReads);
                    if (!_socket.IsConnected) throw new Java.IO.IOException("socket closed");
                    var read = 0;
                    while (read < count && _bytes.Count > 0) buffer[offset + read++] = _bytes.Dequeue();
                    return read;
                }
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (!_socket.IsConnected) throw new Java.IO.IOException("socket closed");
                AndroidHost.Print($"bluetooth {_printAs} sent {AndroidHost.Escape(Encoding.UTF8.GetString(buffer, offset, count))}");
            }

            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
