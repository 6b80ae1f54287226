using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Net.Wifi;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// The Wi-Fi radio: its state, scans through a WifiMonitor, and joining an access point.
    /// </summary>
    [Code(Developers.DTian)]
    class WifiController
    {
        public static WifiController Instance { get; } = new WifiController();

        private WifiController()
        {
        }

        private static WifiManager Manager => DroidUtils.GetSystemService<WifiManager>(Context.WifiService);

        public bool State => Manager.IsWifiEnabled;

        /// <summary>
        /// Switches Wi-Fi on and returns whether the system took it.
        /// </summary>
        public bool Enable() => Manager.SetWifiEnabled(true);

        public void Disable() => Manager.SetWifiEnabled(false);

        /// <summary>
        /// Scans the access points in range. The monitor is started before the scan and stopped
        /// when the results arrive or ct is cancelled. A scan the system refuses (the radio is off)
        /// finds nothing.
        /// </summary>
        public async Task<IReadOnlyList<IWifiApDesc>> Discover(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            WifiManager manager = Manager;
            var done = new TaskCompletionSource<IReadOnlyList<IWifiApDesc>>();
            var monitor = new WifiMonitor(manager);
            monitor.OnScanResultAvailable += (sender, e) =>
                done.TrySetResult(e.Value.Select(result => (IWifiApDesc)new WifiApDesc(result)).ToList());
            monitor.Start();
            try
            {
                using (ct.Register(() => done.TrySetCanceled(ct)))
                {
                    if (!manager.StartScan())
                    {
                        Log.Logger<WifiController>(this).Warn("The Wi-Fi scan was not started");
                        done.TrySetResult(new List<IWifiApDesc>());
                    }
                    return await done.Task;
                }
            }
            finally
            {
                monitor.Stop();
            }
        }

        /// <summary>
        /// Adds a network for the access point and enables it: secured with the password as its
        /// WPA key, or open when the password is empty. Returns whether the system took both.
        /// </summary>
        public bool Connect(IWifiApDesc ap, string password)
        {
            Requires.NotNull(ap, nameof(ap));
            var config = new WifiConfiguration { Ssid = Quoted(ap.Ssid) };
            if (string.IsNullOrEmpty(password))
            {
                config.AllowedKeyManagement.Set((int)WifiConfiguration.KeyMgmt.None);
            }
            else
            {
                config.AllowedKeyManagement.Set((int)WifiConfiguration.KeyMgmt.WpaPsk);
                config.PreSharedKey = Quoted(password);
            }
            int networkId = Manager.AddNetwork(config);
            return networkId != -1 && Manager.EnableNetwork(networkId, true);
        }

        private static string Quoted(string value) => "\"" + value + "\"";
    }
}
