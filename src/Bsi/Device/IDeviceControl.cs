using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsi.Device
{
    /// <summary>
    /// The device's radios: Wi-Fi, mobile data and Bluetooth.
    /// </summary>
    [Code(Developers.DTian)]
    public interface IDeviceControl
    {
        /// <summary>
        /// Raised when Bluetooth has been switched on.
        /// </summary>
        event Action OnBluetoothStateOn;

        /// <summary>
        /// Raised when Bluetooth has been switched off.
        /// </summary>
        event Action OnBluetoothStateOff;

        event EventHandler<EventArgs<bool>> UsbConnectionStateChanged;

        bool WifiState { get; }

        bool MobileDataState { get; }

        bool BluetoothState { get; }

        string BluetoothAdapterName { get; }

        /// <summary>
        /// Switches Wi-Fi on and returns whether the system took it.
        /// </summary>
        bool EnableWifi();

        void DisableWifi();

        /// <summary>
        /// Switches mobile data on and returns whether the system took it.
        /// </summary>
        bool EnableMobileData();

        void DisableMobileData();

        /// <summary>
        /// Switches Bluetooth on and returns whether the system took it.
        /// </summary>
        bool EnableBluetooth();

        void DisableBluetooth();

        /// <summary>
        /// Discovers the Bluetooth devices in range: deviceFound is called for each, and the task
        /// ends with all of them, or as cancelled on ct.
        /// </summary>
        Task<IReadOnlyList<IBluetoothDeviceDesc>> DiscoverBluetooth(Action<IBluetoothDeviceDesc> deviceFound, CancellationToken ct);

        /// <summary>
        /// Scans the Wi-Fi access points in range; the task ends with them, or as cancelled on ct.
        /// </summary>
        Task<IReadOnlyList<IWifiApDesc>> DiscoverWifi(CancellationToken ct);

        /// <summary>
        /// Joins the access point, with the password or, when it is empty, as an open network.
        /// Returns whether the system took the network.
        /// </summary>
        bool WifiConnect(IWifiApDesc ap, string password = "");
    }
}
