/*
 * Wraps a ManualResetEvent so that one thread can block in Wait until another calls Continue.
 * Initialize must be called first and creates an unsignaled event. After Continue sets the event,
 * Wait returns at once until Initialize replaces it.
 */
using System.Threading;

namespace Evsator.Native
{
    [Component(typeof(IResetEvent))]
    public class SystemResetEvent : IResetEvent
    {
        private ManualResetEvent _manualResetEvent;

        public virtual void Initialize()
        {
            _manualResetEvent = new ManualResetEvent(false);
        }

        public virtual void Continue()
        {
            _manualResetEvent.Set();
        }

        public void Wait()
        {
            _manualResetEvent.WaitOne();
        }
    }
}
