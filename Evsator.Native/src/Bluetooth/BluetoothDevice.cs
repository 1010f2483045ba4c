/*
 * Holds a Bluetooth device's name and MAC address as settable properties.
 */
namespace Evsator.Native.Bluetooth
{
    public class BluetoothDevice : IBluetoothDevice
    {
        public string Name { get; set; }
        public string MacAddress { get; set; }
    }
}
