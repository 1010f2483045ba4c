/*
 * Searches for a device through the finder and exposes the selected device as State once the
 * search completes. Only the async path works, because Execute throws.
 */
using System;
using System.Threading.Tasks;

namespace Evsator.Native.Bluetooth
{
    public class FindBluetoothDeviceCommand : INativeAsyncCommand
    {
        private readonly IBluetoothDeviceFinder _bluetoothDeviceFinder;

        public object State { get; set; }

        public FindBluetoothDeviceCommand(IBluetoothDeviceFinder bluetoothDeviceFinder)
        {
            _bluetoothDeviceFinder = bluetoothDeviceFinder;
        }

        public void Execute()
        {
            throw new NotImplementedException("Execute() is deprecated, use ExecuteAsync() instead.");
        }

        public async Task ExecuteAsync()
        {
            await _bluetoothDeviceFinder.FindDevice();
            // State is assigned only after the search finishes.
            this.State = _bluetoothDeviceFinder.SelectedDevice;
        }
    }
}
