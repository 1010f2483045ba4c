using Evsator.Controls;
using Evsator.Native;
using Evsator.Native.Bluetooth;
using Evsator.Native.Rfid;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Webkit;
using Android.OS;

namespace Evsator.Activities
{
    /// <summary>
    /// SingleInstance keeps one instance in its own task; the listed configuration changes are
    /// handled without recreating the activity, so the web view and its page survive rotation.
    /// </summary>
    [Activity(Theme = "@style/Theme.Main", Label = "Evsator", LaunchMode = LaunchMode.SingleInstance,
              ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Mcc | ConfigChanges.ScreenSize | ConfigChanges.Orientation,
              ScreenOrientation = ScreenOrientation.FullUser
             )]
    public class ApplicationActivity : WebActivity
    {
        private BluetoothStateReceiver _bluetoothStateReceiver;
        private IRfidReaderConnectionService _rfidReaderConnectionService;
        private ApplicationServiceStarter _applicationServiceStarter;

        /// <summary>
        /// Gets the application service starter.
        /// </summary>
        /// <value>The application service starter.</value>
        private ApplicationServiceStarter ApplicationServiceStarter
        {
            // Resolved lazily on first use, after the splash screen has started the container.
            get => _applicationServiceStarter ?? (_applicationServiceStarter = NativeApplication.Current.Resolve<ApplicationServiceStarter>());
        }

        /// <summary>
        /// Gets the start page.
        /// </summary>
        /// <value>The start page.</value>
        public override string Url => AppInfo.IndexPath;

        /// <inheritdoc/>
        protected override void OnResume()
        {
            base.OnResume();
            // The receiver lives only while the activity is in the foreground; each resume
            // registers a fresh receiver with a newly resolved connection service.
            RegisterBluetoothStateReceiver();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Balances the registration made in OnResume.
            UnregisterBluetoothStateReceiver();
            // Another activity is taking focus (this activity is about to be "paused").
        }

        public override void OnBackPressed()
        {
            // Back walks the web view history first; at its start, this activity and those below
            // it in the task are finished.
            if (WebView.CanGoBack())
            {
                WebView.GoBack();
            }
            else
            {
                FinishAffinity();
            }
        }
        
        /// <summary>
        /// Called when [webview created].
        /// </summary>
        /// <param name="webview">The webview.</param>
        protected override void OnWebviewCreated(NativeWebView webview)
        {
            // Services start once the web view exists, using whichever activity is current at that
            // moment.
            ApplicationServiceStarter.StartRfidAndLocationServices(AppInfo.CurrentActivity);
        }
        
        /// <summary>
        /// Registers the bluetooth state receiver.
        /// </summary>
        private void RegisterBluetoothStateReceiver()
        {
            _rfidReaderConnectionService = NativeApplication.Current.Resolve<IRfidReaderConnectionService>();
            _bluetoothStateReceiver = new BluetoothStateReceiver(_rfidReaderConnectionService);
            // create a new intent filter for the action "STATE_CHANGED"
            IntentFilter intentFilter = new IntentFilter(global::Android.Bluetooth.BluetoothAdapter.ActionStateChanged);
            RegisterReceiver(_bluetoothStateReceiver, intentFilter);
        }

        /// <summary>
        /// Unregisters the bluetooth state receiver.
        /// </summary>
        private void UnregisterBluetoothStateReceiver()
        {
            UnregisterReceiver(_bluetoothStateReceiver);
        }

    }
}
