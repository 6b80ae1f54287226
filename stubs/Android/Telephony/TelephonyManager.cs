// Stand-in for Xamarin.Android's Android.Telephony.TelephonyManager, DataConnectionStatus and
// SimState. The simulated device's SIM and network values are plain members a test or the host
// sets; they start as a device with no SIM and no network.
namespace Android.Telephony
{
    /// <summary>
    /// The SIM and cellular network of the simulated device.
    /// </summary>
    public class TelephonyManager
    {
        /// <summary>
        /// The registered operator's name.
        /// </summary>
        public string NetworkOperatorName { get; set; } = "";

        /// <summary>
        /// The registered operator's MCC followed by its MNC, e.g. "310260".
        /// </summary>
        public string NetworkOperator { get; set; } = "";

        public DataConnectionStatus DataState { get; set; }

        public bool IsNetworkRoaming { get; set; }

        public SimState SimState { get; set; }

        /// <summary>
        /// The ISO country code of the SIM provider, e.g. "us".
        /// </summary>
        public string SimCountryIso { get; set; } = "";

        /// <summary>
        /// The user's mobile data setting.
        /// </summary>
        public bool DataEnabled { get; set; }
    }

    public enum DataConnectionStatus
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2
    }

    public enum SimState
    {
        Unknown = 0,
        Absent = 1,
        Ready = 5
    }
}
