using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Units
{
    /// <summary>
    /// An angle in degrees.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public struct Degree
    {
        public Degree(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }

        /// <summary>
        /// Converts an angle in degrees to radians.
        /// </summary>
        public static double ToRadian(double degree)
        {
            return degree * Math.PI / 180.0;
        }

        public static explicit operator Degree(double value)
        {
            return new Degree(value);
        }

        public static explicit operator Degree(Radian radian)
        {
            return new Degree(Radian.ToDegree(radian.Value));
        }
    }
}
