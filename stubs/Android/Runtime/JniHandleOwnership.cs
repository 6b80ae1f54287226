// Stand-in for Xamarin.Android's Android.Runtime.JniHandleOwnership, named by the constructors
// that wrap an existing Java object.
namespace Android.Runtime
{
    /// <summary>
    /// What happens to a JNI handle handed to a wrapper's constructor.
    /// </summary>
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }
}
