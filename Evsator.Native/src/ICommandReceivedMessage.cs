/*
 * Acknowledges that a command request was received; it takes no arguments.
 */
namespace Evsator.Native
{
    public interface ICommandReceivedMessage
    {
        void Send();
    }
}
