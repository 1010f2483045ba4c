/*
 * Triggers a device vibration with a single call that takes no parameters.
 */
namespace Evsator.Native.Vibration
{
    public interface IVibrator
    {
        void Vibrate();
    }
}
