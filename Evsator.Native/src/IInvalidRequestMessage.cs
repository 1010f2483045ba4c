/*
 * Reports that an incoming request was invalid; it takes no arguments.
 */
namespace Evsator.Native
{
    public interface IInvalidRequestMessage
    {
        void Send();
    }
}
