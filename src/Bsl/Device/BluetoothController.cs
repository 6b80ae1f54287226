using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Content;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// The Bluetooth radio: its state and name, its state events and device discovery.
    /// </summary>
    [Code(Developers.DTian)]
    class BluetoothController
    {
        public static BluetoothController Instance { get; } = new BluetoothController();

        private readonly BluetoothMonitor _stateMonitor = new BluetoothMonitor(BluetoothAdapter.ActionStateChanged);

        /// <summary>
        /// Raised when the adapter reports it is on.
        /// </summary>
        public event Action OnStateOn;

        /// <summary>
        /// Raised when the adapter reports it is off.
        /// </summary>
        public event Action OnStateOff;

        /// <summary>
        /// The state monitor stays started for the life of the application.
        /// </summary>
        private BluetoothController()
        {
            _stateMonitor.OnIntentReceived += StateChanged;
            _stateMonitor.Start();
        }

        private static BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;

        public bool State => Adapter.IsEnabled;

        public string AdapterName => Adapter.Name;

        /// <summary>
        /// Switches Bluetooth on and returns whether the system took it.
        /// </summary>
        public bool Enable() => Adapter.Enable();

        public void Disable() => Adapter.Disable();

        /// <summary>
        /// Discovers the devices in range: deviceFound is called for each as it is found, and the
        /// task ends with all of them when the discovery finishes. Cancelling ct cancels the
        /// discovery. A discovery the system refuses (the radio is off) finds nothing.
        /// </summary>
        public async Task<IReadOnlyList<IBluetoothDeviceDesc>> Discover(Action<IBluetoothDeviceDesc> deviceFound, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var devices = new List<IBluetoothDeviceDesc>();
            var done = new TaskCompletionSource<IReadOnlyList<IBluetoothDeviceDesc>>();
            var monitor = new BluetoothMonitor(BluetoothDevice.ActionFound, BluetoothAdapter.ActionDiscoveryFinished);
            monitor.OnIntentReceived += (sender, e) =>
            {
                if (e.Value.Action == BluetoothDevice.ActionFound)
                {
                    var device = new BluetoothDeviceDesc((BluetoothDevice)e.Value.GetParcelableExtra(BluetoothDevice.ExtraDevice));
                    devices.Add(device);
                    deviceFound?.Invoke(device);
                }
                else
                {
                    done.TrySetResult(devices);
                }
            };
            monitor.Start();
            try
            {
                using (ct.Register(() =>
                {
                    Adapter.CancelDiscovery();
                    done.TrySetCanceled(ct);
                }))
                {
                    if (!Adapter.StartDiscovery())
                    {
                        Log.Logger<BluetoothController>(this).Warn("The Bluetooth discovery was not started");
                        done.TrySetResult(devices);
                    }
                    return await done.Task;
                }
            }
            finally
            {
                monitor.Stop();
            }
        }

        private void StateChanged(object sender, EventArgs<Intent> e)
        {
            int state = e.Value.GetIntExtra(BluetoothAdapter.ExtraState, BluetoothAdapter.Error);
            if (state == (int)Android.Bluetooth.State.On)
            {
                OnStateOn?.Invoke();
            }
            else if (state == (int)Android.Bluetooth.State.Off)
            {
                OnStateOff?.Invoke();
            }
        }
    }
}
