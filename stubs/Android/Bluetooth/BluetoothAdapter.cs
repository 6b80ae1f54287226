// Stand-in for Xamarin.Android's Android.Bluetooth types: BluetoothAdapter, BluetoothDevice and
// State. The simulated device's Bluetooth radio state, name and the devices in range are plain
// members a test or the host sets; switching the radio and a discovery broadcast their intents.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Bluetooth
{
    /// <summary>
    /// The Bluetooth radio of the simulated device.
    /// </summary>
    public class BluetoothAdapter
    {
        public const string ActionStateChanged = "android.bluetooth.adapter.action.STATE_CHANGED";
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";
        public const string ExtraState = "android.bluetooth.adapter.extra.STATE";
        public const int Error = int.MinValue;

        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public bool IsEnabled { get; set; }

        public string Name { get; set; } = "";

        public bool IsDiscovering { get; private set; }

        /// <summary>
        /// The devices a discovery finds.
        /// </summary>
        public List<BluetoothDevice> DevicesInRange { get; } = new List<BluetoothDevice>();

        public bool Enable()
        {
            return Switch(true);
        }

        public bool Disable()
        {
            return Switch(false);
        }

        /// <summary>
        /// Broadcasts a found intent for each device in range, then the finished intent; a
        /// CancelDiscovery on the way skips the devices left. Returns false while the radio is off.
        /// </summary>
        public bool StartDiscovery()
        {
            if (!IsEnabled)
            {
                return false;
            }
            IsDiscovering = true;
            foreach (BluetoothDevice device in DevicesInRange.ToList())
            {
                if (!IsDiscovering)
                {
                    break;
                }
                Application.Context.SendBroadcast(new Intent(BluetoothDevice.ActionFound).PutExtra(BluetoothDevice.ExtraDevice, device));
            }
            IsDiscovering = false;
            Application.Context.SendBroadcast(new Intent(ActionDiscoveryFinished));
            return true;
        }

        public bool CancelDiscovery()
        {
            IsDiscovering = false;
            return true;
        }

        /// <summary>
        /// Switches the radio and, when its state changes, broadcasts the new state.
        /// </summary>
        private bool Switch(bool on)
        {
            if (IsEnabled != on)
            {
                IsEnabled = on;
                Application.Context.SendBroadcast(new Intent(ActionStateChanged).PutExtra(ExtraState, (int)(on ? State.On : State.Off)));
            }
            return true;
        }
    }

    /// <summary>
    /// A remote Bluetooth device.
    /// </summary>
    public class BluetoothDevice : IParcelable
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";

        public string Name { get; set; }

        /// <summary>
        /// The hardware address, e.g. "00:11:22:AA:BB:CC".
        /// </summary>
        public string Address { get; set; }
    }

    public enum State
    {
        Off = 10,
        On = 12
    }
}
