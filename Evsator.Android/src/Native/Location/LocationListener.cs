/*
 * Receives Android location callbacks as a Java object the platform can call, and re-raises
 * location changes as a .NET event; provider and status callbacks are ignored.
 */
using System;
using Android.Locations;
using Android.OS;
using Evsator.Native;

namespace Evsator.Native.Location
{
    public class LocationListener : Java.Lang.Object, ILocationListener
    {
        public event EventHandler<Android.Locations.Location> LocationChanged;

        public void OnLocationChanged(Android.Locations.Location location)
        {
            // With no subscriber the update is dropped.
            LocationChanged?.Invoke(this, location);
        }

        public void OnProviderDisabled(string provider)
        {
            
        }

        public void OnProviderEnabled(string provider)
        {
            
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            
        }
    }
}
