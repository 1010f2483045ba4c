/*
 * Wraps a wait-and-signal event with Initialize, Continue and Wait operations.
 */
namespace Evsator.Native
{
    public interface IResetEvent
    {
        void Initialize();
        void Continue();
        void Wait();
    }
}
