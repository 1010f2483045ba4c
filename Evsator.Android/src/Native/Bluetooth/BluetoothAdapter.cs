/*
 * Gives the rest of the app, through IBluetoothAdapter, whether Bluetooth is on, a way to cancel
 * discovery, and remote and paired devices wrapped as AndroidBluetoothDeviceWrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evsator.Native.Bluetooth
{
    /// <summary>
    /// The device's default Bluetooth adapter behind IBluetoothAdapter.
    /// </summary>
    [Component(typeof(IBluetoothAdapter))]
    public class BluetoothAdapter : IBluetoothAdapter
    {
        private readonly global::Android.Bluetooth.BluetoothAdapter _innerAdapter;

        public BluetoothAdapter()
        {
            _innerAdapter = global::Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
        }

        public bool IsBluetoothEnabled()
        {
            return _innerAdapter.IsEnabled;
        }

        public void CancelDiscovery()
        {
            _innerAdapter.CancelDiscovery();
        }

        public AndroidBluetoothDeviceWrapper GetDeviceByMacAddress(String macAddress)
        {
            // GetRemoteDevice throws on a string that is not a MAC address in upper-case form,
            // such as 00:11:22:AA:BB:CC. It doesn't check that the device is in range or paired.
            return new AndroidBluetoothDeviceWrapper(_innerAdapter.GetRemoteDevice(macAddress));
        }

        public IEnumerable<AndroidBluetoothDeviceWrapper> GetPairedDevices()
        {
            // Select is lazy, so the devices are wrapped anew each time the result is enumerated.
            return _innerAdapter.BondedDevices.Select(device => new AndroidBluetoothDeviceWrapper(device));
        }
    }
}
