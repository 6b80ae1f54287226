using Android.Telephony;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// Mobile data, through the telephony manager's data-enabled setting.
    /// </summary>
    [Code(Developers.DTian)]
    class MobileDataController
    {
        public static MobileDataController Instance { get; } = new MobileDataController();

        private MobileDataController()
        {
        }

        private static TelephonyManager Telephony => DroidUtils.TelephonyManager;

        public bool State => Telephony.DataEnabled;

        /// <summary>
        /// Switches mobile data on and returns whether the setting took it.
        /// </summary>
        public bool Enable()
        {
            Telephony.DataEnabled = true;
            return Telephony.DataEnabled;
        }

        public void Disable()
        {
            Telephony.DataEnabled = false;
        }
    }
}
