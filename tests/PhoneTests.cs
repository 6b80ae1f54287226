/*
 * Tests the IPhone export from a MEF container. It reads carrier, data, roaming and SIM state from
 * the TelephonyManager, splits the operator code into country and network parts, and starts
 * intents for dialling, SMS and email. Each test sets fields on the TelephonyManager from
 * Application.Context and reads the matching IPhone property, or calls an action and inspects the
 * last intent in the context's StartedActivities. Being in the Device collection keeps these tests
 * from running in parallel with other tests in that collection, since they share that context.
 */
using System.Composition.Hosting;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Telephony;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsl.Util;
using Xunit;

namespace Brimeto.Ems.Tests
{
    [Collection("Device")]
    public class PhoneTests
    {
        /// <summary>
        /// Each test instance builds its own container and export.
        /// </summary>
        private readonly IPhone _phone = new ContainerConfiguration()
            .WithAssembly(typeof(IPhone).Assembly).CreateContainer().GetExport<IPhone>();

        private static TelephonyManager Telephony
            => (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);

        private static Intent LastStarted => Application.Context.StartedActivities.Last();

        [Fact]
        public void ReadsSimAndNetworkAndHandsDialSmsAndEmailToTheSystem()
        {
            Telephony.NetworkOperatorName = "T-Mobile";
            // The first three digits are the country code and the rest the network code: 310 and
            // 260.
            Telephony.NetworkOperator = "310260";
            Telephony.DataState = DataConnectionStatus.Connected;
            Telephony.IsNetworkRoaming = true;
            Telephony.SimState = SimState.Ready;
            Telephony.SimCountryIso = "us";

            Assert.Equal("T-Mobile", _phone.CellularProvider);
            Assert.True(_phone.IsCellularDataEnabled);
            Assert.True(_phone.IsCellularDataRoaming);
            Assert.True(_phone.IsSimCardAvailable);
            Assert.Equal("us", _phone.ICC);
            Assert.Equal("310", _phone.MCC);
            Assert.Equal("260", _phone.MOC);

            _phone.DialNumber("5551234");
            Assert.Equal(Intent.ActionDial, LastStarted.Action);
            Assert.Equal("tel:5551234", LastStarted.Data.ToString());
            // NewTask is needed because the activity is started from the application context, not
            // from an activity.
            Assert.Equal(ActivityFlags.NewTask, LastStarted.Flags);

            _phone.SendSMS("5551234", "on site");
            Assert.Equal(Intent.ActionSendto, LastStarted.Action);
            Assert.Equal("smsto:5551234", LastStarted.Data.ToString());
            // The message travels in the "sms_body" extra.
            Assert.Equal("on site", LastStarted.GetStringExtra("sms_body"));
            Assert.Equal(ActivityFlags.NewTask, LastStarted.Flags);

            _phone.Email("a@b.com", "Job 7", "Done & filed");
            Assert.Equal(Intent.ActionSendto, LastStarted.Action);
            // The address is encoded once (@ as %40), while subject and body are encoded twice:
            // "Job 7" becomes "Job%207" and then "Job%25207".
            Assert.Equal("mailto:a%40b.com?subject=Job%25207&body=Done%2520%2526%2520filed", LastStarted.Data.ToString());
            Assert.Equal(ActivityFlags.NewTask, LastStarted.Flags);
        }

        [Fact]
        public void StartingAnActivityByTypeFromTheApplicationContextSetsNewTask()
        {
            // The component's class name comes from the type argument's full name.
            DroidUtils.StartActivity<PhoneTests>();

            Assert.Equal(typeof(PhoneTests).FullName, LastStarted.Component.ClassName);
            Assert.Equal(ActivityFlags.NewTask, LastStarted.Flags);
        }

        [Theory]
        [InlineData(DataConnectionStatus.Disconnected, false)]
        [InlineData(DataConnectionStatus.Connecting, true)]
        public void CellularDataCountsConnectingAsEnabled(DataConnectionStatus state, bool enabled)
        {
            Telephony.DataState = state;

            Assert.Equal(enabled, _phone.IsCellularDataEnabled);
        }

        [Theory]
        [InlineData("46000", "460", "00")]
        [InlineData("310", "310", "")]
        [InlineData("31", "", "")]
        [InlineData("", "", "")]
        public void SplitsMccAndMncFromTheOperatorCode(string networkOperator, string mcc, string mnc)
        {
            Telephony.NetworkOperator = networkOperator;

            Assert.Equal(mcc, _phone.MCC);
            Assert.Equal(mnc, _phone.MOC);
        }

        [Theory]
        [InlineData(null, "body", "mailto:a%40b.com?body=body")]
        [InlineData("Hi", null, "mailto:a%40b.com?subject=Hi")]
        public void EmailAddsTheBodyWithOrWithoutASubject(string subject, string body, string uri)
        {
            _phone.Email("a@b.com", subject, body);

            Assert.Equal(uri, LastStarted.Data.ToString());
        }
    }
}
