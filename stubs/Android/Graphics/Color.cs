// Stands in for Xamarin.Android's Android.Graphics.Color: a colour held as an ARGB int.
namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public int ToArgb()
        {
            return _argb;
        }
    }
}
