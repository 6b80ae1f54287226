// Stand-in for Xamarin.Android's Android.Content.Context: the system services of the simulated
// device, the activities it was asked to start and the broadcast receivers registered with it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Content
{
    /// <summary>
    /// A context of the simulated device. StartActivity keeps the intents it is handed, as the
    /// system would open them; SendBroadcast delivers an intent to each receiver registered for
    /// its action, on the calling thread.
    /// </summary>
    public class Context
    {
        public const string ActivityService = "activity";
        public const string CameraService = "camera";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string SensorService = "sensor";
        public const string TelephonyService = "phone";
        public const string WifiService = "wifi";

        private readonly Dictionary<string, object> _services;

        private readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> _receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();

        /// <summary>
        /// The intents handed to StartActivity, oldest first.
        /// </summary>
        public List<Intent> StartedActivities { get; } = new List<Intent>();

        public Context()
        {
            _services = new Dictionary<string, object>
            {
                { ActivityService, new Android.App.ActivityManager() },
                { CameraService, new Android.Hardware.Camera2.CameraManager() },
                { ConnectivityService, new Android.Net.ConnectivityManager() },
                { LocationService, new Android.Locations.LocationManager() },
                { SensorService, new Android.Hardware.SensorManager() },
                { TelephonyService, new Android.Telephony.TelephonyManager() },
                { WifiService, new Android.Net.Wifi.WifiManager(this) },
            };
        }

        /// <summary>
        /// Returns the service of the given name, or null when the device has none.
        /// </summary>
        public object GetSystemService(string name)
        {
            return _services.TryGetValue(name, out object service) ? service : null;
        }

        public void StartActivity(Intent intent)
        {
            StartedActivities.Add(intent);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        /// <summary>
        /// Registers the receiver for the filter's actions. Returns null: the device keeps no
        /// sticky broadcasts.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_receivers)
            {
                _receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            }
            return null;
        }

        /// <summary>
        /// Unregisters every registration of the receiver; throws when it is not registered.
        /// </summary>
        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (_receivers)
            {
                if (_receivers.RemoveAll(r => r.Key == receiver) == 0)
                {
                    throw new ArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        public void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (_receivers)
            {
                targets = _receivers.Where(r => r.Value.HasAction(intent.Action)).Select(r => r.Key).ToList();
            }
            foreach (BroadcastReceiver receiver in targets)
            {
                receiver.OnReceive(this, intent);
            }
        }
    }
}
