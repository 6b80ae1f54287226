// Stand-in for Xamarin.Android's Android.OS.IParcelable: an object an intent can carry as an extra.
namespace Android.OS
{
    /// <summary>
    /// An object that can be carried in an intent's extras.
    /// </summary>
    public interface IParcelable
    {
    }
}
