/*
 * Vibrates the device once per call, always passing the fixed duration 500 to the vibrator
 * service; the parameterless constructor supplies the Android service.
 */
using Evsator.Activities;
using Evsator.Native.Vibration;

namespace Evsator.Native.Vibration
{
    [Component(typeof(IVibrator))]
    public class Vibrator : IVibrator
    {
        private const int VibrateDuration = 500;
        private readonly IVibratorService _vibratorService;

        public Vibrator(IVibratorService vibratorService)
        {
                _vibratorService = vibratorService;
        }

        public Vibrator() : this(new AndroidVibratorService())
        {

        }

        public void Vibrate()
        {
            _vibratorService.Vibrate(VibrateDuration);
        }
    }
}
