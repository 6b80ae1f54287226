// Stand-in for Xamarin.Android's Android.Net.Wifi types: WifiManager, ScanResult,
// WifiConfiguration and KeyManagementType. The simulated device's Wi-Fi radio state and the access
// points in range are plain members a test or the host sets; a scan broadcasts its results.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Java.Util;

namespace Android.Net.Wifi
{
    /// <summary>
    /// The Wi-Fi radio of the simulated device.
    /// </summary>
    public class WifiManager
    {
        public const string ScanResultsAvailableAction = "android.net.wifi.SCAN_RESULTS";

        private readonly Context _context;
        private readonly List<WifiConfiguration> _configuredNetworks = new List<WifiConfiguration>();

        internal WifiManager(Context context)
        {
            _context = context;
        }

        public bool IsWifiEnabled { get; set; }

        /// <summary>
        /// The access points a scan finds.
        /// </summary>
        public List<ScanResult> AccessPointsInRange { get; } = new List<ScanResult>();

        /// <summary>
        /// The access points found by the last scan.
        /// </summary>
        public IList<ScanResult> ScanResults { get; private set; } = new List<ScanResult>();

        /// <summary>
        /// The networks added, each under its network id.
        /// </summary>
        public IList<WifiConfiguration> ConfiguredNetworks => _configuredNetworks;

        /// <summary>
        /// Switches the radio; the simulated device always takes it.
        /// </summary>
        public bool SetWifiEnabled(bool enabled)
        {
            IsWifiEnabled = enabled;
            return true;
        }

        /// <summary>
        /// Scans the access points in range and broadcasts that the results are available.
        /// Returns false, scanning nothing, while the radio is off.
        /// </summary>
        public bool StartScan()
        {
            if (!IsWifiEnabled)
            {
                return false;
            }
            ScanResults = AccessPointsInRange.ToList();
            _context.SendBroadcast(new Intent(ScanResultsAvailableAction));
            return true;
        }

        /// <summary>
        /// Adds the network and returns its id, or -1 when it has no SSID.
        /// </summary>
        public int AddNetwork(WifiConfiguration config)
        {
            if (config.Ssid == null)
            {
                return -1;
            }
            config.NetworkId = _configuredNetworks.Count;
            _configuredNetworks.Add(config);
            return config.NetworkId;
        }

        /// <summary>
        /// Returns whether a network of the id was added.
        /// </summary>
        public bool EnableNetwork(int netId, bool attemptConnect)
        {
            return netId >= 0 && netId < _configuredNetworks.Count;
        }
    }

    /// <summary>
    /// An access point found by a scan.
    /// </summary>
    public class ScanResult
    {
        public string Ssid { get; set; }

        public string Bssid { get; set; }

        /// <summary>
        /// The authentication, key management and encryption of the access point, e.g.
        /// "[WPA2-PSK-CCMP][ESS]".
        /// </summary>
        public string Capabilities { get; set; }

        /// <summary>
        /// The signal level in dBm.
        /// </summary>
        public int Level { get; set; }
    }

    /// <summary>
    /// A network to join: its SSID and keys, in double quotes.
    /// </summary>
    public class WifiConfiguration
    {
        public string Ssid { get; set; }

        public string PreSharedKey { get; set; }

        public int NetworkId { get; set; } = -1;

        public BitSet AllowedKeyManagement { get; set; } = new BitSet();

        public class KeyMgmt
        {
            public const KeyManagementType None = KeyManagementType.None;
            public const KeyManagementType WpaPsk = KeyManagementType.WpaPsk;
        }
    }

    public enum KeyManagementType
    {
        None = 0,
        WpaPsk = 1
    }
}
