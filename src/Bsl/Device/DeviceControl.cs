/*
 * Exposes the device's Wi-Fi, mobile data and Bluetooth controls as one exported IDeviceControl by
 * forwarding each property and call to the Instance singletons of WifiController,
 * MobileDataController and BluetoothController. The class holds no state of its own; the only
 * wiring is the constructor, which subscribes to the Bluetooth controller's state events so they
 * can be raised again as this class's own events. Because the export is Shared, the composition
 * container creates a single instance and so subscribes only once.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsl.Device
{
    [Export(typeof(IDeviceControl)), Shared, Code(Developers.DTian)]
    class DeviceControl : IDeviceControl
    {
        public event Action OnBluetoothStateOn;
        public event Action OnBluetoothStateOff;

        /// <summary>
        /// The subscriptions are never removed, so the Bluetooth controller singleton keeps this
        /// instance reachable for as long as the singleton holds the delegates.
        /// </summary>
        public DeviceControl()
        {
            BluetoothController.Instance.OnStateOn += BluetoothStateOn;
            BluetoothController.Instance.OnStateOff += BluetoothStateOff;
        }

        public bool WifiState => WifiController.Instance.State;
        public bool MobileDataState => MobileDataController.Instance.State;
        public bool BluetoothState => BluetoothController.Instance.State;

        /// <summary>
        /// The null-conditional invoke makes a Bluetooth state change a no-op when nothing has
        /// subscribed here, instead of throwing a NullReferenceException.
        /// </summary>
        private void BluetoothStateOn() => OnBluetoothStateOn?.Invoke();

        private void BluetoothStateOff() => OnBluetoothStateOff?.Invoke();

        public string BluetoothAdapterName => BluetoothController.Instance.AdapterName;

		public event EventHandler<EventArgs<bool>> UsbConnectionStateChanged;

		public bool EnableWifi() => WifiController.Instance.Enable();

        public void DisableWifi() => WifiController.Instance.Disable();

        public bool EnableMobileData() => MobileDataController.Instance.Enable();

        public void DisableMobileData() => MobileDataController.Instance.Disable();

        public bool EnableBluetooth() => BluetoothController.Instance.Enable();

        public void DisableBluetooth() => BluetoothController.Instance.Disable();

		public Task<IReadOnlyList<IBluetoothDeviceDesc>> DiscoverBluetooth(Action<IBluetoothDeviceDesc> deviceFound, CancellationToken ct)
		{
			return BluetoothController.Instance.Discover(deviceFound, ct);
		}

        public Task<IReadOnlyList<IWifiApDesc>> DiscoverWifi(CancellationToken ct)
		{
			return WifiController.Instance.Discover(ct);
		}

        public bool WifiConnect(IWifiApDesc ap, string password = "")
		{
			return WifiController.Instance.Connect(ap, password);
		}
	}
}
