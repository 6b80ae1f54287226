// Stand-in for Xamarin.Android's Android.App types: the application object, which gives the
// application context of the one simulated device, and the plain ActivityManager service type.
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// The application: its context is the simulated device's application context.
    /// </summary>
    public class Application
    {
        public static Context Context { get; } = new Context();
    }

    /// <summary>
    /// The activity manager service; the simulated device has one but nothing calls it.
    /// </summary>
    public class ActivityManager
    {
    }
}
