/*
 * Exposes the library's barcode command through IReaderBarcodeCommand. The explicit interface
 * members forward Responder and BarcodeReceived to the inherited ones, so PassiveReader can work
 * with the interface instead of the concrete command.
 */
using System;
using TechnologySolutions.Rfid.AsciiProtocol;
using TechnologySolutions.Rfid.AsciiProtocol.Commands;

namespace Evsator.Native.Rfid.TechnologySolutions
{
    [Component(typeof(IReaderBarcodeCommand))]
    public class ReaderBarcodeCommand : BarcodeCommand, IReaderBarcodeCommand
    {
        IAsciiCommandSynchronousResponder IReaderBarcodeCommand.Responder
        {
            get => Responder;
        }

        event EventHandler<BarcodeEventArgs> IReaderBarcodeCommand.BarcodeReceived
        {
            add => BarcodeReceived += value;
            remove => BarcodeReceived -= value;
        }
    }
}
