/*
 * Runs work in the background: an async function taking a string, or an action taking a string or
 * a stream. It also supplies a delay task of the given milliseconds.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Evsator.Native
{
    public interface ITaskRunner
    {
        Task RunTaskInBackground(Func<string, Task> task, string stringParam);
        void RunInBackground(Action<string> delegateMethod, string stringParam);
        void RunInBackground(Action<Stream> delegateMethod, Stream streamReaderParam);

        Task GetTaskDelay(int milliseconds);
    }
}
