/*
 * Connects to and disconnects from location updates, and turns them on or off; Enable returns a
 * boolean.
 */
namespace Evsator.Native.Location
{
    public interface ILocationService
    {
        void Connect();
        void Disconnect();
        bool Enable();
        void Disable();
    }
}
