using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Device
{
    /// <summary>
    /// A Wi-Fi access point found by a scan.
    /// </summary>
    [Code(Developers.DTian)]
    public interface IWifiApDesc
    {
        /// <summary>
        /// The network name.
        /// </summary>
        string Ssid { get; }

        /// <summary>
        /// The hardware address of the access point.
        /// </summary>
        string Bssid { get; }

        /// <summary>
        /// The authentication, key management and encryption the access point offers, as the scan
        /// reports them, e.g. "[WPA2-PSK-CCMP][ESS]".
        /// </summary>
        string Security { get; }

        /// <summary>
        /// The signal level in dBm.
        /// </summary>
        int Level { get; }
    }
}
