/*
 * Names the map projections that a coordinate system's zone can choose from, from no projection to
 * a projection grid.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// The map projections a coordinate system's zone can use.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public enum ProjectionTypes
    {
        /// <summary>
        /// As the first member, NoProjection is the default value of any unset field of this type.
        /// </summary>
        NoProjection,
        Mercator,
        TransverseMercator,
        Lambert1Parallel,
        Lambert2Parallel,
        ObliqueMercatorAngle,
        ObliqueMercatorTwoPoints,
        ObliqueConformalCylindrical,
        ObliqueStereographic,
        UPS,
        RDStereographic,
        AlbersEqualAreaConic,
        CassiniSoldner,
        Krovak,
        NewZealandMapGrid,
        Denmark,
        HungarianEOV,
        StereographicDouble,
        ProjectionGrid
    }
}
