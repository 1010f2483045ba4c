/*
 * Starts the RFID reader connection and location updates once fine location permission is held. If
 * the permission is missing, it asks for it through the permission activity and subscribes to the
 * given activity's result event, and a granted result then connects the services. The activity is
 * kept in a field because the result handler needs it to unsubscribe.
 */
using Evsator.Native.Rfid;
using Evsator.Native.Location;
using Evsator.Native.Permission;
using Evsator.Native.Bluetooth;
using Evsator.Controls;
using Evsator.Native;

namespace Evsator.Native
{
    [Component(typeof(ApplicationServiceStarter))]
    public class ApplicationServiceStarter
    {
        private readonly IRfidReaderConnectionService _rfidReaderConnectionService;
        private readonly ILocationService _locationService;
        private readonly IPermissionHandler _permissionHandler;
        private readonly IBluetoothAdapter _bluetoothAdapter;

        private const string FineLocationPermission = "android.permission.ACCESS_FINE_LOCATION";
        private WebActivity _currentActivity;

        public ApplicationServiceStarter(IRfidReaderConnectionService rfidReaderConnectionService,
            ILocationService locationService,
            IPermissionHandler permissionHandler,
            IBluetoothAdapter bluetoothAdapter)
        {
            _rfidReaderConnectionService = rfidReaderConnectionService;
            _locationService = locationService;
            _permissionHandler = permissionHandler;
            _bluetoothAdapter = bluetoothAdapter;
        }

        public void StartRfidAndLocationServices(WebActivity currentActivity)
        {
            _currentActivity = currentActivity;

            if (!_permissionHandler.HasPermission(FineLocationPermission))
            {
                RequestPermission();
                return;
            }

            ConnectServices();
        }

        internal void OnPermissionCheckComplete(object sender, ActivityResultArgs e)
        {
            // The extra is read only after an Ok result, and both must hold for the services to
            // connect.
            if (e.ResultCode == Android.App.Result.Ok && e.Data.GetBooleanExtra("GrantResult", false))
            {
                ConnectServices();
            }
            // Unsubscribes on every outcome, so the handler acts on the first activity result
            // raised after it subscribed and then stops listening.
            _currentActivity.ActivityResultComplete -= OnPermissionCheckComplete;
        }

        private void RequestPermission()
        {
            _currentActivity.ActivityResultComplete += OnPermissionCheckComplete;

            // The fine location request code identifies this request. The third argument suppresses
            // the education step in the permission activity.
            _permissionHandler.StartPermissionHandlerActivity(FineLocationPermission, (int)PermissionRequestCode.REQUEST_ACCESS_FINE_LOCATION, true);
        }

        private void ConnectServices()
        {
            // The reader connection is attempted only when Bluetooth is on; location connects in
            // either case.
            if (_bluetoothAdapter.IsBluetoothEnabled())
            {
                _rfidReaderConnectionService.InitiateReaderConnection(false);
            }

            _locationService.Connect();
        }
    }
}
