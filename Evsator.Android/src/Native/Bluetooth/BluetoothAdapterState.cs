/*
 * Adapter power states, whose values match the Android BluetoothAdapter STATE constants.
 */
namespace Evsator.Native.Bluetooth
{
    public enum BluetoothAdapterState
    {
        Off = 10,
        TurningOn = 11,
        On = 12,
        TurningOff = 13
    }
}
