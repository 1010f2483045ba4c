/*
 * Native command Vibrate, which triggers the device vibrator. When the IVibrator it receives is
 * null, State says that vibration is unsupported, and the page still gets this as a success.
 */
namespace Evsator.Native.Vibration
{
    public class VibrateCommand : INativeCommand
    {
        public object State { get; private set; }
        private readonly IVibrator _vibrator;

        public VibrateCommand(IVibrator vibrator)
        {
            _vibrator = vibrator;
        }

        public void Execute()
        {
            if (_vibrator == null)
            {
                State = "Vibration is not supported";
            }
            else
            {
                _vibrator.Vibrate();
            }
        }
    }
}
