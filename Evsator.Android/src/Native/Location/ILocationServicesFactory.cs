/*
 * Creates the location manager and the listener that location code works with.
 */
namespace Evsator.Native.Location
{
    public interface ILocationServicesFactory
    {
        ILocationManager CreateLocationManager();
        LocationListener CreateLocationListener();
    }
}
