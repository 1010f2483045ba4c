/*
 * Shows a dialog for picking a paired Bluetooth device and returns the chosen device to the
 * calling activity. OnCreate calls DisplayPairedDevices, which takes a list snapshot from the
 * adapter and shows either a list of device names or a message that none are paired. Picking a
 * name looks up the device by its index in that snapshot, sets an Ok result carrying the name and
 * MAC address, and finishes. Cancel finishes without setting a result.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Evsator.Controls;
using Evsator.Native.Bluetooth;

namespace Evsator.Activities
{
    /// <summary>
    /// The translucent, title-less theme leaves only the dialog visible over the previous screen.
    /// Android does not recreate the activity on orientation or keyboard changes, so the dialog
    /// stays up.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Translucent.NoTitleBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation
                                                                               | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class BluetoothDiscoveryActivity : Activity
    {
        readonly IBluetoothAdapter _bluetoothAdapter;
        readonly IAlertDialogWrapper _alertDialogWrapper;

        /// <summary>
        /// Filled when the dialog is built; the dialog's item indexes refer to positions in this
        /// list.
        /// </summary>
        internal virtual IList<AndroidBluetoothDeviceWrapper> PairedDevices { get; set; }

        //this constructor is only called by the Android OS
        public BluetoothDiscoveryActivity() : this(bluetoothAdapter: new BluetoothAdapter(), alertDialogWrapper: new AlertDialogWrapper())
        {
        }

        internal BluetoothDiscoveryActivity(IBluetoothAdapter bluetoothAdapter, IAlertDialogWrapper alertDialogWrapper)
        {
            _bluetoothAdapter = bluetoothAdapter;
            _alertDialogWrapper = alertDialogWrapper;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            DisplayPairedDevices();
        }

        internal virtual void DisplayPairedDevices()
        {
            // ToList fixes one order, so names shown and indexes looked up later agree.
            PairedDevices = _bluetoothAdapter.GetPairedDevices().ToList();

            if (PairedDevices.Count > 0)
            {
                _alertDialogWrapper.CreateAlertDialogBuilder(this, Android.Resource.Style.ThemeMaterialLightDialogAlert);
                _alertDialogWrapper.SetTitle("Select Paired Device");

                // Names keep the order of PairedDevices, so tapping the second name (Which = 1)
                // selects PairedDevices[1].
                IList<string> deviceNames = PairedDevices.Select(device => device.Name).ToList();
                _alertDialogWrapper.SetItems(deviceNames.ToArray(), OnDeviceSelected);
                _alertDialogWrapper.SetNegativeButton("Cancel", OnCancel);
                _alertDialogWrapper.ShowAlertDialog();
                return;
            }

            // With no paired devices, the dialog offers only Cancel.
            _alertDialogWrapper.CreateAlertDialogBuilder(this, Android.Resource.Style.ThemeMaterialLightDialogAlert);
            _alertDialogWrapper.SetTitle("No Paired Devices");
            _alertDialogWrapper.SetMessage("To use this feature, go to Settings > Bluetooth to pair the tag reader.");
            _alertDialogWrapper.SetNegativeButton("Cancel", OnCancel);
            _alertDialogWrapper.ShowAlertDialog();
        }

        internal void OnCancel(object sender, DialogClickEventArgs eventArgs)
        {
            // No result is set here, so the caller receives Android's default Canceled result.
            Finish();
        }

        internal void OnDeviceSelected(object sender, DialogClickEventArgs eventArgs)
        {
            AndroidBluetoothDeviceWrapper selectedDevice = PairedDevices[eventArgs.Which];

            Intent resultIntent = new Intent();
            resultIntent.PutExtra("DeviceName", selectedDevice.Name);
            resultIntent.PutExtra("DeviceMacAddress", selectedDevice.Address);

            SetSelectedDeviceResult(Result.Ok, resultIntent);
            Finish();
        }

        /// <summary>
        /// Virtual, so this step can be overridden, for example in tests.
        /// </summary>
        internal virtual void SetSelectedDeviceResult(Result result, Intent resultIntent)
        {
            SetResult(Result.Ok, resultIntent);
        }
    }
}
