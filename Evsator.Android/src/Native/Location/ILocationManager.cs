/*
 * Location manager abstraction: looks up and checks providers and starts or stops updates to a
 * listener; it is disposable, so callers release it after use.
 */
using System;
using Android.Locations;

namespace Evsator.Native.Location
{
    public interface ILocationManager : IDisposable
    {
        LocationProvider GetProvider(string provider);
        bool IsProviderEnabled(string provider);
        void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener);
        void RemoveUpdates(ILocationListener listener);
    }
}
