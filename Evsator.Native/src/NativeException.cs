/*
 * A failure whose message CommandRunner forwards to the page unchanged, unlike other exceptions.
 */
using System;

namespace Evsator.Native
{
    public class NativeException : Exception
    {
        public NativeException(string message)
            : base(message)
        {
        }
    }
}
