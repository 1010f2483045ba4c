/*
 * Turns GPS fixes into location messages. Connect subscribes to the listener, then posts to the
 * handler a check that the GPS provider exists and is enabled, requesting updates if so; the reset
 * event is initialized first and continued once that posted work finishes, whether or not updates
 * were enabled. Each fix fills the shared location message and sends it. Disconnect removes
 * updates, disposes the manager and drops the listener.
 */
using System;
using Android.App;
using Android.Locations;
using Evsator.Controls;
using Evsator.Native;

namespace Evsator.Native.Location
{
    [Service(Name = ".LocationService", Exported = false)]
    [Component(typeof(ILocationService), Lifetime = ComponentLifetime.SingleInstance)]
    public class LocationService : ILocationService
    {
        private readonly ILocationMessage _locationMessage;
        private readonly IConsoleLogger _consoleLogger;
        private readonly IResetEvent _resetEvent;
        private readonly Evsator.Controls.IHandler _handler;
        private readonly ILocationServicesFactory _locationServicesFactory;
        private ILocationManager _locationManager;
        private LocationListener _locationListener;

        internal ILocationManager LocationManager
        {
            // The manager and listener are created on first use. Disconnect sets both to null, so
            // the next access creates new ones.
            get => _locationManager ?? (_locationManager = _locationServicesFactory.CreateLocationManager());
            set => _locationManager = value;
        }

        internal LocationListener LocationListener
        {
            get => _locationListener ?? (_locationListener = _locationServicesFactory.CreateLocationListener());
            set => _locationListener = value;
        }

        public LocationService(ILocationMessage locationMessage, 
            IConsoleLogger consoleLogger,
            IResetEvent resetEvent,
            Evsator.Controls.IHandler handler,
            ILocationServicesFactory locationServicesFactory)
        {
            _locationMessage = locationMessage;
            _locationServicesFactory = locationServicesFactory;
            _consoleLogger = consoleLogger;
            _resetEvent = resetEvent;
            _handler = handler;
        }

        internal void OnLocationChanged(object sender, Android.Locations.Location e)
        {
            _locationMessage.Longitude = e.Longitude;
            _locationMessage.Latitude = e.Latitude;
            // Error falls back to 0 when the fix has no accuracy, while speed, altitude and
            // bearing become null instead, so only for those three can a receiver tell a missing
            // value from zero.
            _locationMessage.Error = e.HasAccuracy ? e.Accuracy : 0;
            _locationMessage.Speed = e.HasSpeed ? e.Speed : null;
            _locationMessage.Altitude = e.HasAltitude ? e.Altitude : null;
            _locationMessage.Bearing = e.HasBearing ? e.Bearing : null;
            _locationMessage.Send();
        }

        public virtual void Connect()
        {
            _resetEvent.Initialize();

            // The getter creates the listener on first read, so this is false only if the factory
            // returns null.
            if (LocationListener != null)
            {
                LocationListener.LocationChanged += OnLocationChanged;
            }

            // Runs on the handler, so Connect returns before updates are requested.
            _handler.Post(() =>
            {
                if (LocationManager.GetProvider(Android.Locations.LocationManager.GpsProvider) != null &&
                    LocationManager.IsProviderEnabled(Android.Locations.LocationManager.GpsProvider))
                {
                    Enable();
                }

                _resetEvent.Continue();
            });
        }

        public virtual bool Enable()
        {
            try
            {
                // Arguments 0 and 0 ask for updates as often as the provider gives them; on
                // failure the error is logged and false is returned instead of throwing.
                LocationManager.RequestLocationUpdates(Android.Locations.LocationManager.GpsProvider, 0, 0, LocationListener);
                return true;
            }
            catch (Exception e)
            {
                _consoleLogger.Log(e.Message);
            }

            return false;
        }

        public void Disable()
        {
            LocationManager.RemoveUpdates(LocationListener);
        }

        public void Disconnect()
        {
            // Updates are removed before the manager is disposed.
            Disable();
            LocationManager.Dispose();
            LocationManager = null;
            if (LocationListener != null)
            {
                // Unsubscribing before dropping the listener means a late callback from the old
                // object no longer reaches this service.
                LocationListener.LocationChanged -= OnLocationChanged;
                LocationListener = null;
            }
        }
    }
}
