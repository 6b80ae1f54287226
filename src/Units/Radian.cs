using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Units
{
    /// <summary>
    /// An angle in radians.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public struct Radian
    {
        public Radian(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }

        /// <summary>
        /// Converts an angle in radians to degrees.
        /// </summary>
        public static double ToDegree(double radian)
        {
            return radian * 180.0 / Math.PI;
        }

        public static explicit operator Radian(double value)
        {
            return new Radian(value);
        }

        public static explicit operator Radian(Degree degree)
        {
            return new Radian(Degree.ToRadian(degree.Value));
        }
    }
}
