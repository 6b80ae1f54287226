// Stand-in for Xamarin.Android's Android.App types: the application object, which gives the
// application context of the one simulated device, the plain ActivityManager service type and the
// attribute that marks a broadcast receiver.
using System;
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

    /// <summary>
    /// Marks a class as a broadcast receiver of the application.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
    }
}
