/*
 * Searches for a Bluetooth device; SelectedDevice is read once FindDevice completes.
 */
using System.Threading.Tasks;

namespace Evsator.Native.Bluetooth
{
    public interface IBluetoothDeviceFinder
    {
        BluetoothDevice SelectedDevice { get; }
        Task FindDevice();
    }
}
