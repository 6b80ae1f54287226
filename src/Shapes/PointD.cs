using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// A point on a plane, in double precision.
    /// </summary>
    [Code(Developers.Moth)]
    public struct PointD
    {
        public double X { get; set; }
        public double Y { get; set; }

        public PointD(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }
    }
}
