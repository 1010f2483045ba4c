/*
 * Reports that a command finished, sending its handle together with its State.
 */
namespace Evsator.Native
{
    public interface ICommandCompleteMessage
    {
        void Send(string handle, object state);
    }
}
