// Stands in for Xamarin.Android's Android.Graphics.Paint and PaintFlags: a paint keeps the
// values it is given so a caller can read them back; the device does the drawing.
using System;
using System.Threading;

namespace Android.Graphics
{
    /// <summary>
    /// Flags a paint can be built with.
    /// </summary>
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1
    }

    /// <summary>
    /// How shapes and text are drawn: colour, width, style, text size and face, path effect.
    /// Handle is non-zero until the paint is disposed.
    /// </summary>
    public class Paint : IDisposable
    {
        private static long _lastHandle;
        private PaintFlags _flags;
        private Style _style = Style.Fill;

        public Paint()
        {
            Handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
            Color = new Color(unchecked((int)0xFF000000));
            TextAlign = Align.Left;
            TextSize = 12;
        }

        public Paint(PaintFlags flags)
            : this()
        {
            _flags = flags;
        }

        public IntPtr Handle { get; private set; }
        public Color Color { get; set; }
        public float StrokeWidth { get; set; }
        public Align TextAlign { get; set; }
        public float TextSize { get; set; }
        public PathEffect PathEffect { get; private set; }
        public Typeface Typeface { get; private set; }

        public bool AntiAlias
        {
            get { return (_flags & PaintFlags.AntiAlias) != 0; }
            set { _flags = value ? _flags | PaintFlags.AntiAlias : _flags & ~PaintFlags.AntiAlias; }
        }

        public Style GetStyle()
        {
            return _style;
        }

        public void SetStyle(Style style)
        {
            _style = style;
        }

        public PathEffect SetPathEffect(PathEffect effect)
        {
            PathEffect = effect;
            return effect;
        }

        public Typeface SetTypeface(Typeface typeface)
        {
            Typeface = typeface;
            return typeface;
        }

        public void Dispose()
        {
            Handle = IntPtr.Zero;
        }

        /// <summary>
        /// Whether shapes are filled, stroked or both.
        /// </summary>
        public sealed class Style
        {
            public static Style Fill { get; } = new Style("FILL");
            public static Style Stroke { get; } = new Style("STROKE");
            public static Style FillAndStroke { get; } = new Style("FILL_AND_STROKE");

            private readonly string _name;

            private Style(string name)
            {
                _name = name;
            }

            public override string ToString()
            {
                return _name;
            }
        }

        /// <summary>
        /// Where text is placed against its drawing point.
        /// </summary>
        public sealed class Align
        {
            public static Align Left { get; } = new Align();

            private Align()
            {
            }
        }
    }
}
