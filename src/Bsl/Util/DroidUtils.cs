/*
 * Gathers static helpers for getting Android system services, starting activities and registering
 * broadcast receivers, and each helper falls back to Application.Context when no context is given.
 * The overloads without a context pass null and so always use the application context, which keeps
 * registration and unregistration of a receiver on the same context.
 */
using Android.App;
using Android.Content;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Util
{
    [Code(Developers.TSun)]
    static class DroidUtils
	{
        #region for up import
        /// <summary>
        /// The as cast returns null instead of throwing when the service object is not of type T.
        /// </summary>
        public static T GetSystemService<T>(string service) where T : class 
            => Application.Context.GetSystemService(service) as T;

        /// <summary>
        /// Each of these properties looks the service up again on every access instead of caching
        /// it.
        /// </summary>
        public static Android.Net.ConnectivityManager ConnectivityManager
            => GetSystemService<Android.Net.ConnectivityManager>(Context.ConnectivityService);

        public static Android.App.ActivityManager ActivityManager
            => GetSystemService<Android.App.ActivityManager>(Context.ActivityService);

        public static Android.Locations.LocationManager LocationManager
            => GetSystemService<Android.Locations.LocationManager>(Context.LocationService);

        public static Android.Telephony.TelephonyManager TelephonyManager
            => GetSystemService<Android.Telephony.TelephonyManager>(Context.TelephonyService);

        public static Android.Hardware.SensorManager SensorManager
            => GetSystemService<Android.Hardware.SensorManager>(Context.SensorService);

        public static Android.Hardware.Camera2.CameraManager CameraManager
            => GetSystemService<Android.Hardware.Camera2.CameraManager>(Context.CameraService);
        #endregion

        public static void StartActivity(Context context, Intent intent)
        {
            if (context != null)
            {
                context.StartActivity(intent);
            }
            else
            {
                // Android requires the NewTask flag when an activity is started from a context
                // that is not an activity; SetFlags also replaces any flags already set on the
                // intent.
                intent.SetFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            }
        }

        public static void StartActivity(Intent intent) => StartActivity(null, intent);

        public static void StartActivity<T>(Context context = null)
        {
            if (context != null)
            {
                context.StartActivity(typeof(T));
            }
            else
            {
                // The intent overload sets NewTask, which the application context requires.
                StartActivity(new Intent(Application.Context, typeof(T)));
            }

        }

        /// <summary>
        /// Returns the sticky intent that Android hands back for the filter, or null when there is
        /// none.
        /// </summary>
        public static Intent RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter intentFilter)
        {
            if (context != null)
            {
                return context.RegisterReceiver(receiver, intentFilter);
            }
            else
            {
                return Application.Context.RegisterReceiver(receiver, intentFilter);
            }
        }

        public static Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter intentFilter)
        => RegisterReceiver(null, receiver, intentFilter);

        /// <summary>
        /// A receiver must be unregistered through the same context it was registered on, so
        /// callers pass the same context, or none, to both methods.
        /// </summary>
        public static void UnregisterReceiver(Context context, BroadcastReceiver receiver)
        {
            if (context != null)
            {
                context.UnregisterReceiver(receiver);
            }
            else
            {
                Application.Context.UnregisterReceiver(receiver);
            }
        }


        public static void UnregisterReceiver(BroadcastReceiver receiver) => UnregisterReceiver(null, receiver);
    }
}
