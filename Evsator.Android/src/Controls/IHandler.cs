/*
 * Queues an action to run later; Post returns whether it was queued.
 */
using System;

namespace Evsator.Controls
{
    public interface IHandler
    {
        bool Post(Action action);
    }
}
