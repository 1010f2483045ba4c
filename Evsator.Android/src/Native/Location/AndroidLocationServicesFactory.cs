/*
 * Creates a fresh manager wrapper over the system location service and a new listener on each
 * call; nothing is cached here, so LocationService keeps what it gets.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Evsator.Native;

namespace Evsator.Native.Location
{
    [Component(typeof(ILocationServicesFactory))]
    public class AndroidLocationServicesFactory : ILocationServicesFactory
    {
        public ILocationManager CreateLocationManager()
        {
            return new AndroidLocationManager((LocationManager)Application.Context.GetSystemService(Context.LocationService));
        }

        public LocationListener CreateLocationListener()
        {
            return new LocationListener();
        }
    }
}
