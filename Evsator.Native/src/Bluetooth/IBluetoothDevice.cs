/*
 * Describes a Bluetooth device by its name and MAC address, both settable.
 */
namespace Evsator.Native.Bluetooth
{
    public interface IBluetoothDevice
    {
        string Name { get; set; }
        string MacAddress { get; set; }
    }
}
