/*
 * Reads cellular and SIM details from Android's TelephonyManager and passes dial, SMS and e-mail
 * requests to the system as intents started through DroidUtils.StartActivity. Every property
 * queries the TelephonyManager again on each read, so the values follow the current network rather
 * than a stored snapshot.
 */
using System.Composition;
using System.Text;
using Android.Content;
using Android.Net;
using Android.Telephony;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Device
{
    [Export(typeof(IPhone)), Shared, Code(Developers.TSun)]
    internal class Phone : IPhone
	{
        public string CellularProvider => DroidUtils.TelephonyManager.NetworkOperatorName;

        /// <summary>
        /// Data counts as enabled while a connection is still being set up, not only once it is
        /// connected.
        /// </summary>
        public bool IsCellularDataEnabled
            => DroidUtils.TelephonyManager.DataState == DataConnectionStatus.Connected
            || DroidUtils.TelephonyManager.DataState == DataConnectionStatus.Connecting;

        public bool IsCellularDataRoaming => DroidUtils.TelephonyManager.IsNetworkRoaming;

        public bool IsSimCardAvailable => DroidUtils.TelephonyManager.SimState == SimState.Ready;
        public string ICC => DroidUtils.TelephonyManager.SimCountryIso;
        /// <summary>
        /// Takes the first three characters of the numeric operator string: "310260" gives "310",
        /// and a string shorter than three characters gives "".
        /// </summary>
        public string MCC => DroidUtils.TelephonyManager.NetworkOperator.Length < 3 ? "" : DroidUtils.TelephonyManager.NetworkOperator.Remove(3);
        public string MOC
        {
            get
            {
                // Returns what follows the first three characters, so "310260" gives "260"; with
                // three or fewer characters nothing is left and "" is returned.
                if (DroidUtils.TelephonyManager.NetworkOperator.Length <= 3)
                {
                    return "";
                }
                return DroidUtils.TelephonyManager.NetworkOperator.Remove(0, 3);
            }
        }
        /// <summary>
        /// ActionDial opens the dialer with the number filled in, and the user still has to place
        /// the call.
        /// </summary>
        public void DialNumber(string number) => DroidUtils.StartActivity(new Intent(Intent.ActionDial, Uri.Parse("tel:" + number)));

        public void SendSMS(string number, string text)
        {
            // The smsto: scheme with the sms_body extra opens a messaging app with the recipient
            // and text filled in, without sending the message.
            Intent intent = new Intent(Intent.ActionSendto, Uri.Parse("smsto:" + number));
            intent.PutExtra("sms_body", text);

            DroidUtils.StartActivity(intent);
        }

        public void Email(string to, string subject, string body)
        {
            var builder = new StringBuilder("mailto:" + Uri.Encode(to));
            if (subject != null)
            {
                // The subject and body are encoded twice.
                builder.Append("?subject=" + Uri.Encode(Uri.Encode(subject)));
                if (body != null)
                    builder.Append("&body=" + Uri.Encode(Uri.Encode(body)));
            }
            // Without a subject, the body follows the "?" separator.
            else if (body != null)
                builder.Append("?body=" + Uri.Encode(Uri.Encode(body)));

            DroidUtils.StartActivity(new Intent(Intent.ActionSendto, Android.Net.Uri.Parse(builder.ToString())));
        }
    }
}
