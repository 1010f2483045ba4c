/*
 * Bluetooth adapter access: checks whether it is enabled, cancels discovery, and looks up devices
 * by MAC address or among paired devices.
 */
using System;
using System.Collections.Generic;

namespace Evsator.Native.Bluetooth
{
    public interface IBluetoothAdapter
    {
        bool IsBluetoothEnabled();
        void CancelDiscovery();
        AndroidBluetoothDeviceWrapper GetDeviceByMacAddress(String macAddress);
        IEnumerable<AndroidBluetoothDeviceWrapper> GetPairedDevices();
    }
}
