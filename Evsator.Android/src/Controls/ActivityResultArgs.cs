using System;
using Android.App;
using Android.Content;

namespace Evsator.Controls
{
    /// <summary>
    /// The result an activity started for a result hands back to the one that started it.
    /// </summary>
    public class ActivityResultArgs : EventArgs
    {
        public ActivityResultArgs(int requestCode, Result resultCode, Intent data)
        {
            RequestCode = requestCode;
            ResultCode = resultCode;
            Data = data;
        }

        public int RequestCode { get; }
        public Result ResultCode { get; }
        public Intent Data { get; }
    }
}
