using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// A box of longitudes (left, right) and latitudes (bottom, top) in degrees.
    /// </summary>
    [Code(Developers.Moth)]
    public class EnvelopeLL
    {
        public double Left { get; set; }
        public double Bottom { get; set; }
        public double Right { get; set; }
        public double Top { get; set; }

        public EnvelopeLL(double left, double bottom, double right, double top)
        {
            Left = left;
            Bottom = bottom;
            Right = right;
            Top = top;
        }

        /// <summary>
        /// The middle of the box.
        /// </summary>
        public Coordinate Center
        {
            get { return new Coordinate((Bottom + Top) / 2, (Left + Right) / 2); }
        }
    }
}
