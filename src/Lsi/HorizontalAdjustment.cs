using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// A horizontal adjustment of grid coordinates: a translation, a rotation and a scale about an
    /// origin, in metres.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class HorizontalAdjustment
    {
        /// <summary>
        /// Stands for no horizontal adjustment.
        /// </summary>
        public static readonly HorizontalAdjustment None = new HorizontalAdjustment(0.0, 0.0, 0.0, 0.0, (Radian)0.0, 1.0);

        public HorizontalAdjustment(double originNorth, double originEast, double translationNorth, double translationEast,
            Radian rotation, double scale)
        {
            OriginNorth = originNorth;
            OriginEast = originEast;
            TranslationNorth = translationNorth;
            TranslationEast = translationEast;
            Rotation = rotation;
            Scale = scale;
        }

        public double OriginNorth { get; private set; }
        public double OriginEast { get; private set; }
        public double TranslationNorth { get; private set; }
        public double TranslationEast { get; private set; }
        public Radian Rotation { get; private set; }
        public double Scale { get; private set; }
    }
}
