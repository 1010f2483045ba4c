// The start: it does the host's part only. It starts the Android host stand-in with the app's
// launcher activity and a data folder, and hands it the console.
using System;
using Android.Host;
using Evsator.Activities;

namespace Evsator.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Evsator.Example <data folder>   (console lines on stdin)");
                return 2;
            }

            AndroidHost.Run(typeof(SplashActivity), args[0], Console.In, Console.Out);
            return 0;
        }
    }
}
