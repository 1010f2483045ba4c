/*
 * Queues actions on the Android main looper, so work posted from any thread runs on the UI thread;
 * it is registered as the IHandler component.
 */
using System;
using Android.OS;
using Evsator.Native;

namespace Evsator.Controls
{
    [Component(typeof(IHandler))]
    public class MainThreadHandler : IHandler
    {
        private readonly Handler _innerHandler;

        public MainThreadHandler()
        {
            _innerHandler = new Handler(Looper.MainLooper);
        }

        public bool Post(Action action) => _innerHandler.Post(action);
    }
}
