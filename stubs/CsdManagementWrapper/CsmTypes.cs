// Stands in for the enumerations of the coordinate-system database's wrapper (CsdManagementWrapper).
// The wrapper's datum, azimuth, origin and Denmark types are the CoreX enums under the wrapper's
// names: each csm… name is a set of constants of its CoreX enum.
using Brimeto.Ems.CoreX;

namespace Brimeto.CsdManagementWrapper
{
    public static class csmDatumTypes
    {
        public const DatumType adjDATUM_NONE = DatumType.NONE;
        public const DatumType adjDATUM_MOLO_3 = DatumType.THREE_PARAMETER;
        public const DatumType adjDATUM_MOLO_7 = DatumType.SEVEN_PARAMETER;
        public const DatumType adjDATUM_GRID = DatumType.GRID;
        public const DatumType adjDATUM_RTCM_GRID = DatumType.RTCM_GRID;
    }

    public static class csmMercAngleAzimuthType
    {
        public const AzimuthType adjAZ_TYPE_AT_EQUATOR = AzimuthType.EQUATOR;
        public const AzimuthType adjAZ_TYPE_TWO_POINTS = AzimuthType.TWO_POINTS;
    }

    public static class csmMercAngleOriginType
    {
        public const OriginType adjORIGIN_TYPE_EQUATOR = OriginType.EQUATOR;
    }

    public static class csmDenmarkSystem
    {
        public const DenmarkZoneType adjDENMARK_NONE = DenmarkZoneType.NONE;
        public const DenmarkZoneType adjDENMARK_JUTLAND = DenmarkZoneType.JUTLAND;
        public const DenmarkZoneType adjDENMARK_ZEELAND = DenmarkZoneType.ZEELAND;
        public const DenmarkZoneType adjDENMARK_BORNHOLM = DenmarkZoneType.BORNHOLM;
    }

    /// <summary>
    /// The kinds of zone (projection) a coordinate system record holds.
    /// </summary>
    public enum csmZoneTypes
    {
        adjZONE_GRID_SCALE_ONLY,
        adjZONE_TRANSVERSE_MERCATOR,
        adjZONE_MERCATOR,
        adjZONE_LAMBERT_CONFORMAL_CONIC,
        adjZONE_ALBERS_EQUAL_AREA,
        adjZONE_CASSINI_SOLDNER,
        adjZONE_KROVAK,
        adjZONE_NEW_ZEALAND,
        adjZONE_OBLIQUE_MERCATOR,
        adjZONE_OBLIQUE_STEREOGRAPHIC,
        adjZONE_OBLIQUE_CONFORMAL_CYLINDRICAL,
        adjZONE_POLAR_STEREOGRAPHIC,
        adjZONE_NETHERLANDS,
        adjZONE_FERRO,
        adjZONE_DENMARK,
        adjZONE_HUNGARIAN_EOV,
        adjZONE_PROJECTION_GRID,
        adjZONE_AUSTRALIAN_MAP_GRID
    }
}
