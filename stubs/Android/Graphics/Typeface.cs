// Stands in for Xamarin.Android's Android.Graphics.Typeface and TypefaceStyle: a face is its
// family name and style.
namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    public class Typeface
    {
        private Typeface(string familyName, TypefaceStyle style)
        {
            FamilyName = familyName;
            Style = style;
        }

        public string FamilyName { get; private set; }
        public TypefaceStyle Style { get; private set; }

        public static Typeface Create(string familyName, TypefaceStyle style)
        {
            return new Typeface(familyName, style);
        }
    }
}
