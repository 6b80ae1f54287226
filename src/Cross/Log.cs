using System;

namespace Brimeto.Ems.Cross
{
    /// <summary>
    /// Writes the project's log lines to standard error, each tagged with its level and the
    /// type that wrote it.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class Log
    {
        private readonly string _source;

        private Log(string source)
        {
            _source = source;
        }

        /// <summary>
        /// The logger of the type T; owner is the instance that logs.
        /// </summary>
        public static Log Logger<T>(object owner)
        {
            return new Log(typeof(T).Name);
        }

        public void Warn(string message)
        {
            Write("WARN", message);
        }

        public void Error(string message)
        {
            Write("ERROR", message);
        }

        public void ErrorException(string message, Exception exception)
        {
            Write("ERROR", message + " " + exception);
        }

        private void Write(string level, string message)
        {
            Console.Error.WriteLine("{0} {1}: {2}", level, _source, message);
        }
    }
}
