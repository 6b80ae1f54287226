// Stands in for SQLite.Net-PCL's SQLite.Net.Interop namespace (open flags and the platform
// interface), which no package registry serves.
using System;

namespace SQLite.Net.Interop
{
    /// <summary>
    /// How a file is opened; the values are SQLite's own SQLITE_OPEN_* flags.
    /// </summary>
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 0x1,
        ReadWrite = 0x2,
        Create = 0x4,
        NoMutex = 0x8000,
        FullMutex = 0x10000,
        SharedCache = 0x20000,
        PrivateCache = 0x40000
    }

    /// <summary>
    /// The SQLite engine a connection runs on.
    /// </summary>
    public interface ISQLitePlatform
    {
    }
}
