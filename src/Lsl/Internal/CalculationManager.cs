using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Lsl.Internal
{
    /// <summary>
    /// Calculations on datum transformation parameters.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    internal static class CalculationManager
    {
        /// <summary>
        /// The parameters of the inverse transformation: each translation with its sign turned.
        /// False when a parameter is not a finite number.
        /// </summary>
        public static bool Reverse3Paras(Calculation.Param3 param, out Calculation.Param3 reverse)
        {
            Requires.NotNull(param, "param");
            reverse = AllFinite(param.DX, param.DY, param.DZ) ? new Calculation.Param3(-param.DX, -param.DY, -param.DZ) : null;
            return reverse != null;
        }

        /// <summary>
        /// The parameters of the inverse small-angle transformation: every translation, rotation
        /// and the scale with its sign turned, so +2.5 ppm reverses to −2.5 ppm. False when a
        /// parameter is not a finite number.
        /// </summary>
        public static bool Reverse7Paras(Calculation.Param7 param, out Calculation.Param7 reverse)
        {
            Requires.NotNull(param, "param");
            reverse = AllFinite(param.DX, param.DY, param.DZ, param.DK, param.EX.Value, param.EY.Value, param.EZ.Value)
                ? new Calculation.Param7(-param.DX, -param.DY, -param.DZ, -param.DK, (Radian)(-param.EX.Value), (Radian)(-param.EY.Value), (Radian)(-param.EZ.Value))
                : null;
            return reverse != null;
        }

        private static bool AllFinite(params double[] values)
        {
            return Array.TrueForAll(values, Double.IsFinite);
        }
    }
}
