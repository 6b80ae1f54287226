// Stands in for the coordinate-system database's wrapper (CsdManagementWrapper): the interface of
// one coordinate-system record, read and edited through the database.
using System;

namespace Brimeto.CsdManagementWrapper
{
    /// <summary>
    /// One coordinate-system record: its system, zone, datum, ellipsoid, geoid, adjustments and
    /// local site. Disposing it releases the record.
    /// </summary>
    public interface ICoordinateSystem : IDisposable
    {
        // Ids in the database
        int SystemId();
        int ZoneSystemId();
        int DatumSystemId();
        int EllipseSystemId();
        int GeoidSystemId();
        // Names and geofile names
        string SystemName();
        string ZoneName();
        string RecordName();
        string DatumName();
        string EllipseName();
        string GeoidName();
        string GeoidFileName();
        string DatumLatitudeShiftGridFileName();
        string DatumLongitudeShiftGridFileName();
        string DatumHeightShiftGridFileName();
        string DatumRtdFileName();
        string ZoneNorthGridFileName();
        string ZoneEastGridFileName();
        string ZoneGridFileName();
        string ZoneShiftGridFileName();
        // EPSG codes, 0 when unknown
        uint EllipsoidEPSG();
        uint DatumTransfoEPSG();
        uint GlobalDatumEPSG();
        uint GlobalGeogCSEPSG();
        uint GlobalGeocCSEPSG();
        uint LocalGeogCSEPSG();
        uint LocalGeocCSEPSG();
        uint LocalDatumEPSG();
        uint ProjCSEPSG();
        uint CompdCSEPSG();
        uint VertCSEPSG();
        uint VertDatumEPSG();
        // Kinds
        Brimeto.Ems.CoreX.DatumType DatumType();
        csmZoneTypes ZoneType();
        Brimeto.Ems.CoreX.AzimuthType ZoneAzimuthType();
        Brimeto.Ems.CoreX.OriginType ZoneOriginType();
        Brimeto.Ems.CoreX.DenmarkZoneType ZoneDenmarkCoordinateSystem();
        // Values: angles in radians, lengths in metres, scales as factors
        double EllipseA();
        double EllipseInverseFlat();
        double DatumTranslationX();
        double DatumTranslationY();
        double DatumTranslationZ();
        double DatumRotationX();
        double DatumRotationY();
        double DatumRotationZ();
        double DatumScale();
        double ZoneOriginLatitude();
        double ZoneOriginLongitude();
        double ZoneOriginNorth();
        double ZoneOriginEast();
        double ZoneOriginScale();
        double ZoneNorthParallel();
        double ZoneSouthParallel();
        double ZoneFerroConstant();
        double ZonePointOneLatitude();
        double ZonePointOneLongitude();
        double ZonePointTwoLatitude();
        double ZonePointTwoLongitude();
        double ZoneAzimuth();
        double LocalSiteNorthingOffset();
        double LocalSiteEastingOffset();
        double LocalSiteGroundScaleFactor();
        double LocalSiteLocationLatitude();
        double LocalSiteLocationLongitude();
        double LocalSiteLocationHeight();
        double HorizAdjustmentOriginNorth();
        double HorizAdjustmentOriginEast();
        double HorizAdjustmentTranslationNorth();
        double HorizAdjustmentTranslationEast();
        double HorizAdjustmentRotation();
        double HorizAdjustmentScale();
        double VertAdjustmentOriginNorth();
        double VertAdjustmentOriginEast();
        double VertAdjustmentSlopeNorth();
        double VertAdjustmentSlopeEast();
        double VertAdjustmentConstantAdjustment();
        double ValidRegionMaxLat();
        double ValidRegionMinLat();
        double ValidRegionMaxLng();
        double ValidRegionMinLng();
        // Flags
        bool HasGeoid();
        bool HasHorizAdjustment();
        bool HasVertAdjustment();
        bool HasLocalSiteParameters();
        bool LocalSiteIsGroundScaleFactorComputed();
        bool DatumHasHeightShiftGridFile();
        bool ZoneHasNorthParallel();
        bool ZoneHasSouthParallel();
        bool ZoneHasOriginScale();
        bool ZoneHasShiftGridFile();
        bool ZoneIsSouthGrid();
        bool ZoneIsWestGrid();
        bool ZoneIsSouthAzimuth();
        bool ZoneRectify();
        bool DatumIsReadOnly();
        bool EllipseIsReadOnly();
        bool GeoidIsReadOnly();
        bool VertAdjustmentIsReadOnly();
        bool ZoneIsReadOnly();

        // Edits: each answers false when the database refuses the value
        bool SetSystemName(string value);
        bool SetZoneName(string value);
        bool SetRecordName(string value);
        bool SetLocalSiteLocationLatitude(double value);
        bool SetLocalSiteLocationLongitude(double value);
        bool SetLocalSiteLocationHeight(double value);
        bool SetLocalSiteNorthingOffset(double value);
        bool SetLocalSiteEastingOffset(double value);
        bool SetLocalSiteGroundScaleFactor(double value);
        bool SetLocalSiteIsGroundScaleFactorComputed(bool value);
    }
}
