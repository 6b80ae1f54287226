// Stand-in for Xamarin.Android's Android.Locations.LocationManager, as the plain service type.
namespace Android.Locations
{
    /// <summary>
    /// The location service; the simulated device has one but nothing calls it.
    /// </summary>
    public class LocationManager
    {
    }
}
