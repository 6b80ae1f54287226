using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// The kinds of coordinates the transformation engine converts between. The kinds holding
    /// latitude and longitude carry LL in their names: Crs passes those angles in degrees and the
    /// engine takes them in radians.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public enum CoordinateTypes
    {
        /// <summary>Geographic on the local ellipsoid: X latitude, Y longitude, Z ellipsoidal height.</summary>
        LocalLLH,
        /// <summary>Geocentric (earth-centred, earth-fixed) on the local ellipsoid, in metres.</summary>
        LocalXYZ,
        /// <summary>Grid of the zone's projection: X northing, Y easting, Z elevation, in metres.</summary>
        GridNEE
    }
}
