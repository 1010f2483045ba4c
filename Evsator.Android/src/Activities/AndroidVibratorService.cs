/*
 * Vibrates the device for a given time through the system Vibrator, which is taken from the
 * application context unless the constructor is given one.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Evsator.Activities {
    public class AndroidVibratorService : IVibratorService
    {
        private readonly Vibrator vibrator;

        public AndroidVibratorService() : this((Vibrator) Application.Context.GetSystemService(Context.VibratorService)) {
        }

        public AndroidVibratorService( Vibrator vibrator) {
            this.vibrator = vibrator;
        }

        public void Vibrate(long milliseconds)
        {
            // Devices before Android 8.0 (API 26) take a plain duration; newer ones take a
            // one-shot VibrationEffect, where -1 means the default amplitude.
            if(Build.VERSION.SdkInt < BuildVersionCodes.O) {
                vibrator.Vibrate(milliseconds);
            }
            else {
                vibrator.Vibrate(VibrationEffect.CreateOneShot(milliseconds, -1));
            }
        }
    }
}
