/*
 * Reports that a requested command had no matching command; it takes no arguments.
 */
namespace Evsator.Native
{
    public interface ICommandNotFoundMessage
    {
        void Send();
    }
}
