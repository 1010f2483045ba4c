/*
 * Creates an unopened insecure Bluetooth connection to the printer at the given MAC address;
 * ZebraPrinter opens and closes it.
 */
using Zebra.Sdk.Comm;
using Evsator.Native;

namespace Evsator.Native.Printing.Zebra
{
    [Component(typeof(IConnectionFactory))]
    public class ConnectionFactory : IConnectionFactory
    {
        public ConnectionA CreateConnection(string macAddress)
        {
            return new BluetoothConnectionInsecure(macAddress);
        }
    }
}
