/*
 * Exposes an inventory command's synchronous responder and maximum output power, and raises
 * TransponderReceived when transponder data arrives.
 */
using System;
using TechnologySolutions.Rfid.AsciiProtocol;

namespace Evsator.Native.Rfid.TechnologySolutions
{
    public interface IReaderInventoryCommand
    {
        IAsciiCommandSynchronousResponder Responder { get; }
        int MaximumOutputPower { get; }
        event EventHandler<TransponderDataEventArgs> TransponderReceived;
    }
}
