/*
 * Wraps the platform LocationManager behind ILocationManager by forwarding each call unchanged, so
 * LocationService works against the interface.
 */
using System;
using Android.Locations;
using Java.Lang;
using Exception = System.Exception;
using Evsator.Native;

namespace Evsator.Native.Location
{
    public class AndroidLocationManager : ILocationManager
    {
        private readonly LocationManager _innerLocationManager;

        public AndroidLocationManager(LocationManager innerLocationManager)
        {
            _innerLocationManager = innerLocationManager;
        }

        public LocationProvider GetProvider(string provider)
        {
            return _innerLocationManager.GetProvider(provider);
        }

        public bool IsProviderEnabled(string provider)
        {
            return _innerLocationManager.IsProviderEnabled(provider);
        }

        /// <summary>
        /// minTime and minDistance pass straight through; LocationService gives 0 and 0, asking for
        /// updates as often as the provider produces them.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            _innerLocationManager.RequestLocationUpdates(provider, minTime, minDistance, listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            _innerLocationManager.RemoveUpdates(listener);
        }

        /// <summary>
        /// Disposes the wrapped platform object; LocationService drops its reference to this
        /// wrapper right after.
        /// </summary>
        public void Dispose()
        {
            _innerLocationManager.Dispose();
        }
    }
}
