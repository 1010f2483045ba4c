/*
 * Exposes a reader barcode command's synchronous responder and raises BarcodeReceived when the
 * reader reports a barcode.
 */
using System;
using TechnologySolutions.Rfid.AsciiProtocol;

namespace Evsator.Native.Rfid.TechnologySolutions
{
    public interface IReaderBarcodeCommand
    {
        IAsciiCommandSynchronousResponder Responder { get; }
        event EventHandler<BarcodeEventArgs> BarcodeReceived;
    }
}
