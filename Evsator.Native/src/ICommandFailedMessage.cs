/*
 * Reports a failed command by its handle, together with an error message.
 */
namespace Evsator.Native
{
    public interface ICommandFailedMessage
    {
        void Send(string handle, string message);
    }
}
