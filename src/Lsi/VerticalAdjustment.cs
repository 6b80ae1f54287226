using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// A vertical adjustment of heights: a constant alone, or an inclined plane through an origin
    /// with slopes north and east (per unit of distance) plus the constant, in metres.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class VerticalAdjustment
    {
        /// <summary>
        /// Stands for no vertical adjustment.
        /// </summary>
        public static readonly VerticalAdjustment None = new VerticalAdjustment(0.0);

        /// <summary>
        /// A constant adjustment only.
        /// </summary>
        public VerticalAdjustment(double constant)
        {
            Constant = constant;
        }

        /// <summary>
        /// An inclined plane.
        /// </summary>
        public VerticalAdjustment(double originNorth, double originEast, double slopeNorth, double slopeEast, double constant)
        {
            IsInclinedPlane = true;
            OriginNorth = originNorth;
            OriginEast = originEast;
            SlopeNorth = slopeNorth;
            SlopeEast = slopeEast;
            Constant = constant;
        }

        public bool IsInclinedPlane { get; private set; }
        public double OriginNorth { get; private set; }
        public double OriginEast { get; private set; }
        public double SlopeNorth { get; private set; }
        public double SlopeEast { get; private set; }
        public double Constant { get; private set; }
    }
}
