/*
 * Opens a socket to a paired device by MAC address, exposes its input and output streams, and
 * closes it.
 */
using System.IO;

namespace Evsator.Native.Bluetooth
{
    public interface IBluetoothSocketService
    {
        void CreateConnectedSocketToPairedDevice(string macAddress);
        void CloseConnectedSocket();
        Stream GetSocketOutputStream();
        Stream GetSocketInputStream();
    }
}
