/*
 * Reports that a command request carried invalid parameters; it takes no arguments.
 */
namespace Evsator.Native
{
    public interface IInvalidParametersMessage
    {
        void Send();
    }
}
