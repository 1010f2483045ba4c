using Android.Content;
using Evsator.Native.Rfid;

namespace Evsator.Native.Bluetooth
{
    /// <summary>
    /// Reopens the reader connection when Bluetooth comes on and closes it when Bluetooth goes off;
    /// the states in between are ignored.
    /// </summary>
    public class BluetoothStateReceiver : BroadcastReceiver
    {
        private readonly IRfidReaderConnectionService _rfidReaderConnectionService;

        public BluetoothStateReceiver(IRfidReaderConnectionService rfidReaderConnectionService)
        {
            _rfidReaderConnectionService = rfidReaderConnectionService;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            var state = (BluetoothAdapterState)intent.GetIntExtra(global::Android.Bluetooth.BluetoothAdapter.ExtraState, -1);

            switch (state)
            {
                case BluetoothAdapterState.On:
                    _rfidReaderConnectionService.InitiateReaderConnection(false);
                    break;
                case BluetoothAdapterState.Off:
                    _rfidReaderConnectionService.CloseReaderConnection();
                    break;
            }
        }
    }
}
