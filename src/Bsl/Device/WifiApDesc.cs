/*
 * Keeps one ScanResult as the read-only access point the library hands out, and stores the scan's
 * capabilities text verbatim as Security.
 */
using Android.Net.Wifi;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// An access point as a Wi-Fi scan reported it.
    /// </summary>
    [Code(Developers.DTian)]
    class WifiApDesc : IWifiApDesc
    {
        public WifiApDesc(ScanResult result)
        {
            // A null result throws ArgumentNullException before any value is copied.
            Requires.NotNull(result, nameof(result));
            Ssid = result.Ssid;
            Bssid = result.Bssid;
            Security = result.Capabilities;
            Level = result.Level;
        }

        public string Ssid { get; }

        public string Bssid { get; }

        public string Security { get; }

        public int Level { get; }
    }
}
