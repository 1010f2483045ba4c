/*
 * Creates a Zebra printer SDK connection for the device with the given MAC address.
 */
using Zebra.Sdk.Comm;

namespace Evsator.Native.Printing.Zebra
{
    public interface IConnectionFactory
    {
        ConnectionA CreateConnection(string macAddress);
    }
}
