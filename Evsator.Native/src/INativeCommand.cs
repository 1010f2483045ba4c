/*
 * Defines a runnable command whose State holds its result or error message after it runs.
 */
using System;

namespace Evsator.Native
{
    public interface INativeCommand
    {
        object State { get; }
        [Obsolete("Execute() is deprecated, use ExecuteAsync() instead.")]
        void Execute();
    }
}
