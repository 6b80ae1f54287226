/*
 * Each guard returns silently when its check holds and throws ArgumentNullException,
 * ArgumentException or InvalidOperationException when it fails, so calling them first stops a
 * method before it changes any state.
 */
using System;

namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// Argument and state checks, each throwing the matching standard exception.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public static class Requires
    {
        public static void NotNull(object value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
        }

        public static void NotNullOrEmpty(string value, string name)
        {
            if (value == null) throw new ArgumentNullException(name);
            // Null is tested first, so a null string gets ArgumentNullException rather than an
            // error from reading Length.
            if (value.Length == 0) throw new ArgumentException("The value should not be empty", name);
        }

        public static void ValidState(bool condition, string message)
        {
            // The condition is the rule that must hold, so for example ValidState(count > 0, msg)
            // throws when count is 0.
            if (!condition) throw new InvalidOperationException(message);
        }

        public static void Argument(bool condition, string name, string message)
        {
            if (!condition) throw new ArgumentException(message, name);
        }
    }
}
