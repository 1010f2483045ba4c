/*
 * Vibrates the device for a given number of milliseconds; it can be injected into the barcode
 * screens.
 */
namespace Evsator.Activities
{
    public interface IVibratorService
    {
        void Vibrate(long milliseconds);
    }
}
