// Stand-in for Xamarin.Android's Android.Hardware.SensorManager and
// Android.Hardware.Camera2.CameraManager, as the plain service types.
namespace Android.Hardware
{
    /// <summary>
    /// The sensor service; the simulated device has one but nothing calls it.
    /// </summary>
    public class SensorManager
    {
    }
}

namespace Android.Hardware.Camera2
{
    /// <summary>
    /// The camera service; the simulated device has one but nothing calls it.
    /// </summary>
    public class CameraManager
    {
    }
}
