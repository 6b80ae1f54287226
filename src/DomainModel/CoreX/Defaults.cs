using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel.CoreX
{
    /// <summary>
    /// Rules for the values CoreX stores.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public static class Defaults
    {
        /// <summary>
        /// A CoreX value is valid when it is a finite number; NaN marks a value never set.
        /// </summary>
        public static bool IsValidCoreXValue(double value)
        {
            return Double.IsFinite(value);
        }
    }
}
