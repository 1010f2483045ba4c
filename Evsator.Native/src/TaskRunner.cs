/*
 * Starts work on the thread pool. RunTaskInBackground returns a task that the caller can await.
 * The RunInBackground overloads discard their task, so callers never see when the work finishes or
 * whether it throws.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Evsator.Native
{
    [Component(typeof(ITaskRunner))]
    public class TaskRunner : ITaskRunner
    {
        public Task RunTaskInBackground(Func<string, Task> task, string stringParam)
        {
            return Task.Run(async () => { await task(stringParam); });
        }

        public void RunInBackground(Action<string> delegateMethod, string stringParam)
        {
            _ = Task.Run( () => { delegateMethod(stringParam); }).ConfigureAwait(false);
        }

        public void RunInBackground(Action<Stream> delegateMethod, Stream streamReaderParam)
        {
            _ = Task.Run(() => { delegateMethod(streamReaderParam); }).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs no code on a thread. The returned task completes once the given number of
        /// milliseconds has passed.
        /// </summary>
        public Task GetTaskDelay(int milliseconds)
        {
            return Task.Delay(milliseconds);
        }
    }
}
