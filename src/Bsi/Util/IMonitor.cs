using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsi.Util
{
    /// <summary>
    /// Something that watches the system while it is active.
    /// </summary>
    [Code(Developers.TSun)]
    public interface IMonitor
    {
        /// <summary>
        /// Raised with the new value when Active changes.
        /// </summary>
        event EventHandler<EventArgs<bool>> OnActiveChanged;

        /// <summary>
        /// Raised with an exception met while watching.
        /// </summary>
        event EventHandler<EventArgs<Exception>> OnException;

        /// <summary>
        /// Whether the monitor is watching.
        /// </summary>
        bool Active { get; }

        /// <summary>
        /// Starts watching and returns whether the monitor is active.
        /// </summary>
        bool Start();

        /// <summary>
        /// Stops watching.
        /// </summary>
        void Stop();
    }
}
