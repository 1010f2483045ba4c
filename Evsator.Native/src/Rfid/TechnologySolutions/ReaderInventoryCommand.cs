/*
 * Exposes the library's inventory command through IReaderInventoryCommand. The explicit interface
 * members forward Responder and TransponderReceived to the inherited ones, so a handler subscribed
 * through the interface is attached to the base event.
 */
using System;
using TechnologySolutions.Rfid.AsciiProtocol;
using TechnologySolutions.Rfid.AsciiProtocol.Commands;

namespace Evsator.Native.Rfid.TechnologySolutions
{
    [Component(typeof(IReaderInventoryCommand))]
    public class ReaderInventoryCommand : InventoryCommand, IReaderInventoryCommand
    {
        IAsciiCommandSynchronousResponder IReaderInventoryCommand.Responder
        {
            get => Responder;
        }

        event EventHandler<TransponderDataEventArgs> IReaderInventoryCommand.TransponderReceived
        {
            add => TransponderReceived += value;
            remove => TransponderReceived -= value;
        }
    }
}
