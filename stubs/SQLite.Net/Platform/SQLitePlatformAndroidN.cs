// Stands in for SQLite.Net.Platform.XamarinAndroidN (SQLite.Net-PCL's platform for Android N),
// which no package registry serves. Here it only selects the engine: Microsoft.Data.Sqlite's
// bundled SQLite.
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.XamarinAndroid
{
    /// <summary>
    /// The SQLite engine of Android N and later.
    /// </summary>
    public class SQLitePlatformAndroidN : ISQLitePlatform
    {
    }
}
