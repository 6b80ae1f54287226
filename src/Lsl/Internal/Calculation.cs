using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Lsl.Internal
{
    /// <summary>
    /// The parameter sets of datum transformations.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    internal static class Calculation
    {
        /// <summary>
        /// Three translations, in metres.
        /// </summary>
        [Code(Developers.ChangshengZhang)]
        internal class Param3
        {
            public Param3(double dx, double dy, double dz)
            {
                DX = dx;
                DY = dy;
                DZ = dz;
            }

            public double DX { get; private set; }
            public double DY { get; private set; }
            public double DZ { get; private set; }
        }

        /// <summary>
        /// Three translations in metres, the scale in parts per million and three rotations.
        /// </summary>
        [Code(Developers.ChangshengZhang)]
        internal class Param7 : Param3
        {
            public Param7(double dx, double dy, double dz, double dk, Radian ex, Radian ey, Radian ez)
                : base(dx, dy, dz)
            {
                DK = dk;
                EX = ex;
                EY = ey;
                EZ = ez;
            }

            public double DK { get; private set; }
            public Radian EX { get; private set; }
            public Radian EY { get; private set; }
            public Radian EZ { get; private set; }
        }
    }
}
