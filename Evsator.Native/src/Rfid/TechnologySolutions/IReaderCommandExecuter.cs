/*
 * Manages the responders attached to a reader's ASCII protocol transport. It executes a command
 * together with a synchronous responder, and Dispose releases the executer.
 */
using TechnologySolutions.Rfid.AsciiProtocol;

namespace Evsator.Native.Rfid.TechnologySolutions
{
    public interface IReaderCommandExecuter : IAsciiSerialTransportConsumer
    {
        void ClearResponders();
        void AddSynchronousResponder();
        void AddResponder(IAsciiCommandResponder commandResponder);
        void ExecuteCommand(IAsciiCommand command, IAsciiCommandSynchronousResponder synchronousResponder);
        void Dispose();
    }
}
