/*
 * Holds the values of one stored coordinate-system record as flat, settable properties with no
 * behaviour of their own. Name prefixes group them into group and zone names, datum and ellipsoid,
 * projection zone, local site, geoid, horizontal and vertical adjustments, and the valid region.
 * Nothing here checks that the values agree with each other, such as a flag and the values it goes
 * with.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.DomainModel.CoreX
{
    /// <summary>
    /// A coordinate-system record as the app's database stores it: one column for each value of
    /// the record, angles in radians.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class SiteEntity
    {
        /// <summary>
        /// Each named item is stored as a name next to an integer id, set independently, so nothing
        /// keeps a name and its id in step.
        /// </summary>
        public string GroupName { get; set; }
        public int GroupID { get; set; }
        public string ZoneName { get; set; }
        public int ZoneID { get; set; }
        public string Name { get; set; }
        public string DatumName { get; set; }
        public int DatumId { get; set; }
        /// <summary>
        /// The ellipsoid's own defining values sit beside its name, id and EPSG code, so a reader
        /// of the record does not need to look the ellipsoid up by id.
        /// </summary>
        public string EllipsoidName { get; set; }
        public int EllipsoidID { get; set; }
        public double EllipsoidA { get; set; }
        public double EllipsoidInverseFlat { get; set; }
        public uint EllipsoidEPSG { get; set; }
        public Brimeto.Ems.CoreX.DatumType DatumType { get; set; }
        /// <summary>
        /// Every form of datum transformation has its own properties: translations, rotations and
        /// scale, three shift-grid file names and an Rtd file name. All of them exist on every
        /// record whatever the datum type.
        /// </summary>
        public double DatumTranslationX { get; set; }
        public double DatumTranslationY { get; set; }
        public double DatumTranslationZ { get; set; }
        public double DatumRotationX { get; set; }
        public double DatumRotationY { get; set; }
        public double DatumRotationZ { get; set; }
        public double DatumScale { get; set; }
        public string DatumLatitudeShiftGridFileName { get; set; }
        public string DatumLongitudeShiftGridFileName { get; set; }
        public string DatumHeightShiftGridFileName { get; set; }
        public string DatumRtdFileName { get; set; }
        /// <summary>
        /// EPSG codes in this record are unsigned integers.
        /// </summary>
        public uint DatumTransfoEPSG { get; set; }
        public uint GlobalDatumEPSG { get; set; }
        public uint GlobalGeogCSEPSG { get; set; }
        public uint GlobalGeocCSEPSG { get; set; }
        public uint LocalGeogCSEPSG { get; set; }
        public uint LocalGeocCSEPSG { get; set; }
        public uint LocalDatumEPSG { get; set; }
        /// <summary>
        /// Unlike the other enum properties, which come from Brimeto.Ems.CoreX, the zone type comes
        /// from Brimeto.CsdManagementWrapper.
        /// </summary>
        public Brimeto.CsdManagementWrapper.csmZoneTypes ZoneType { get; set; }
        public uint CompdCSEPSG { get; set; }
        /// <summary>
        /// Every zone has slots for every projection value, whatever its zone type, so only some of
        /// these are meaningful for a given projection.
        /// </summary>
        public double ZoneOriginLatitude { get; set; }
        public double ZoneOriginLongitude { get; set; }
        public double ZoneOriginNorth { get; set; }
        public double ZoneOriginEast { get; set; }
        public double ZoneOriginScale { get; set; }
        public double ZoneNorthParallel { get; set; }
        public double ZoneSouthParallel { get; set; }
        public double ZoneFerroConstant { get; set; }
        public double ZonePointOneLatitude { get; set; }
        public double ZonePointOneLongitude { get; set; }
        public double ZonePointTwoLatitude { get; set; }
        public double ZonePointTwoLongitude { get; set; }
        public Brimeto.Ems.CoreX.AzimuthType ZoneAzimuthType { get; set; }
        public bool ZoneRectify { get; set; }
        public Brimeto.Ems.CoreX.OriginType ZoneOriginType { get; set; }
        public double ZoneAzimuth { get; set; }
        public Brimeto.Ems.CoreX.DenmarkZoneType ZoneDenmarkCoordinateSystem { get; set; }
        public string ZoneNorthGridFileName { get; set; }
        public string ZoneEastGridFileName { get; set; }
        public string ZoneGridFileName { get; set; }
        public string ZoneShiftGridFileName { get; set; }
        public bool ZoneIsSouthGrid { get; set; }
        public bool ZoneIsWestGrid { get; set; }
        public bool ZoneIsSouthAzimuth { get; set; }
        public uint ProjCSEPSG { get; set; }
        /// <summary>
        /// The local site values are kept even when HasLocalSiteParameters is false, because
        /// nothing here clears them.
        /// </summary>
        public double LocalSiteNorthingOffset { get; set; }
        public double LocalSiteEastingOffset { get; set; }
        public double LocalSiteGroundScaleFactor { get; set; }
        public double LocalSiteLocationLatitude { get; set; }
        public double LocalSiteLocationLongitude { get; set; }
        public double LocalSiteLocationHeight { get; set; }
        public bool LocalSiteIsGroundScaleFactorComputed { get; set; }
        /// <summary>
        /// Each Has and IsReadOnly flag is a separate boolean, so setting a value leaves its flag
        /// unchanged, and the other way round.
        /// </summary>
        public bool DatumHasHeightShiftGridFile { get; set; }
        public bool DatumIsReadOnly { get; set; }
        public bool EllipseIsReadOnly { get; set; }
        public bool GeoidIsReadOnly { get; set; }
        public bool HasHorizAdjustment { get; set; }
        public bool HasVertAdjustment { get; set; }
        public bool HasLocalSiteParameters { get; set; }
        public bool VertAdjustmentIsReadOnly { get; set; }
        public bool ZoneHasNorthParallel { get; set; }
        public bool ZoneHasOriginScale { get; set; }
        public bool ZoneHasShiftGridFile { get; set; }
        public bool ZoneHasSouthParallel { get; set; }
        public bool ZoneIsReadOnly { get; set; }
        public bool HasGeoid { get; set; }
        public string GeoidName { get; set; }
        public string GeoidFileName { get; set; }
        public uint VertCSEPSG { get; set; }
        public uint VertDatumEPSG { get; set; }
        public int GeoidID { get; set; }
        /// <summary>
        /// The rotation here is an angle, so it falls under the radian rule of the class.
        /// </summary>
        public double HorizAdjustmentOriginNorth { get; set; }
        public double HorizAdjustmentOriginEast { get; set; }
        public double HorizAdjustmentTranslationNorth { get; set; }
        public double HorizAdjustmentTranslationEast { get; set; }
        public double HorizAdjustmentRotation { get; set; }
        public double HorizAdjustmentScale { get; set; }
        /// <summary>
        /// The vertical adjustment keeps an origin, two slopes and a constant together, with no
        /// flag of its own to tell a constant-only adjustment from an inclined plane.
        /// </summary>
        public double VertAdjustmentOriginNorth { get; set; }
        public double VertAdjustmentOriginEast { get; set; }
        public double VertAdjustmentConstantAdjustment { get; set; }
        public double VertAdjustmentSlopeNorth { get; set; }
        public double VertAdjustmentSlopeEast { get; set; }
        /// <summary>
        /// The valid region is a latitude and longitude box of four separate bounds in radians.
        /// Nothing here checks that each minimum is below its maximum.
        /// </summary>
        public double ValidRegionMaxLat { get; set; }
        public double ValidRegionMinLat { get; set; }
        public double ValidRegionMaxLng { get; set; }
        public double ValidRegionMinLng { get; set; }
    }
}
