// Stands in for the coordinate-system database's wrapper (CsdManagementWrapper): one coordinate-system
// record held in memory instead of a database row. A caller sets its values by the names of the
// interface's members; like the database, it refuses values a record can't hold.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Brimeto.CsdManagementWrapper
{
    /// <summary>
    /// A coordinate-system record held in memory. A value not yet set reads as 0, false, the first
    /// member of its enum or an empty string; the scales read as 1.
    /// </summary>
    public class CoordinateSystemRecord : ICoordinateSystem
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public CoordinateSystemRecord()
        {
            foreach (var scale in new[] { "DatumScale", "ZoneOriginScale", "HorizAdjustmentScale", "LocalSiteGroundScaleFactor" })
            {
                values[scale] = 1.0;
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Sets the value that the interface member of this name reads back. Answers false and
        /// stores nothing when there is no such member, the value is not of its type, or the
        /// database would refuse it: a blank system, zone or record name, a latitude beyond ±π/2, a
        /// longitude beyond ±π, or a scale that is not positive. A local site value, once set,
        /// gives the record local site parameters.
        /// </summary>
        public bool Set(string name, object value)
        {
            ObjectDisposedException.ThrowIf(IsDisposed, this);
            var member = typeof(ICoordinateSystem).GetMethod(name, Type.EmptyTypes);
            if (member == null || !member.ReturnType.IsInstanceOfType(value) || Refused(name, value))
            {
                return false;
            }

            values[name] = value;
            if (name.StartsWith("LocalSite", StringComparison.Ordinal))
            {
                values["HasLocalSiteParameters"] = true;
            }
            return true;
        }

        public void Dispose()
        {
            IsDisposed = true;
            values.Clear();
        }

        private static bool Refused(string name, object value)
        {
            if (value is string text)
            {
                return (name == "SystemName" || name == "ZoneName" || name == "RecordName") && String.IsNullOrWhiteSpace(text);
            }
            if (!(value is double number))
            {
                return false;
            }
            if (name.EndsWith("Latitude", StringComparison.Ordinal) || name.EndsWith("Lat", StringComparison.Ordinal))
            {
                return !(Math.Abs(number) <= Math.PI / 2);
            }
            if (name.EndsWith("Longitude", StringComparison.Ordinal) || name.EndsWith("Lng", StringComparison.Ordinal))
            {
                return !(Math.Abs(number) <= Math.PI);
            }
            return name.Contains("Scale") && !(number > 0);
        }

        private T Get<T>([CallerMemberName] string name = null)
        {
            ObjectDisposedException.ThrowIf(IsDisposed, this);
            object value;
            if (values.TryGetValue(name, out value))
            {
                return (T)value;
            }
            return typeof(T) == typeof(string) ? (T)(object)String.Empty : default(T);
        }

        public int SystemId() => Get<int>();
        public int ZoneSystemId() => Get<int>();
        public int DatumSystemId() => Get<int>();
        public int EllipseSystemId() => Get<int>();
        public int GeoidSystemId() => Get<int>();
        public string SystemName() => Get<string>();
        public string ZoneName() => Get<string>();
        public string RecordName() => Get<string>();
        public string DatumName() => Get<string>();
        public string EllipseName() => Get<string>();
        public string GeoidName() => Get<string>();
        public string GeoidFileName() => Get<string>();
        public string DatumLatitudeShiftGridFileName() => Get<string>();
        public string DatumLongitudeShiftGridFileName() => Get<string>();
        public string DatumHeightShiftGridFileName() => Get<string>();
        public string DatumRtdFileName() => Get<string>();
        public string ZoneNorthGridFileName() => Get<string>();
        public string ZoneEastGridFileName() => Get<string>();
        public string ZoneGridFileName() => Get<string>();
        public string ZoneShiftGridFileName() => Get<string>();
        public uint EllipsoidEPSG() => Get<uint>();
        public uint DatumTransfoEPSG() => Get<uint>();
        public uint GlobalDatumEPSG() => Get<uint>();
        public uint GlobalGeogCSEPSG() => Get<uint>();
        public uint GlobalGeocCSEPSG() => Get<uint>();
        public uint LocalGeogCSEPSG() => Get<uint>();
        public uint LocalGeocCSEPSG() => Get<uint>();
        public uint LocalDatumEPSG() => Get<uint>();
        public uint ProjCSEPSG() => Get<uint>();
        public uint CompdCSEPSG() => Get<uint>();
        public uint VertCSEPSG() => Get<uint>();
        public uint VertDatumEPSG() => Get<uint>();
        public Brimeto.Ems.CoreX.DatumType DatumType() => Get<Brimeto.Ems.CoreX.DatumType>();
        public csmZoneTypes ZoneType() => Get<csmZoneTypes>();
        public Brimeto.Ems.CoreX.AzimuthType ZoneAzimuthType() => Get<Brimeto.Ems.CoreX.AzimuthType>();
        public Brimeto.Ems.CoreX.OriginType ZoneOriginType() => Get<Brimeto.Ems.CoreX.OriginType>();
        public Brimeto.Ems.CoreX.DenmarkZoneType ZoneDenmarkCoordinateSystem() => Get<Brimeto.Ems.CoreX.DenmarkZoneType>();
        public double EllipseA() => Get<double>();
        public double EllipseInverseFlat() => Get<double>();
        public double DatumTranslationX() => Get<double>();
        public double DatumTranslationY() => Get<double>();
        public double DatumTranslationZ() => Get<double>();
        public double DatumRotationX() => Get<double>();
        public double DatumRotationY() => Get<double>();
        public double DatumRotationZ() => Get<double>();
        public double DatumScale() => Get<double>();
        public double ZoneOriginLatitude() => Get<double>();
        public double ZoneOriginLongitude() => Get<double>();
        public double ZoneOriginNorth() => Get<double>();
        public double ZoneOriginEast() => Get<double>();
        public double ZoneOriginScale() => Get<double>();
        public double ZoneNorthParallel() => Get<double>();
        public double ZoneSouthParallel() => Get<double>();
        public double ZoneFerroConstant() => Get<double>();
        public double ZonePointOneLatitude() => Get<double>();
        public double ZonePointOneLongitude() => Get<double>();
        public double ZonePointTwoLatitude() => Get<double>();
        public double ZonePointTwoLongitude() => Get<double>();
        public double ZoneAzimuth() => Get<double>();
        public double LocalSiteNorthingOffset() => Get<double>();
        public double LocalSiteEastingOffset() => Get<double>();
        public double LocalSiteGroundScaleFactor() => Get<double>();
        public double LocalSiteLocationLatitude() => Get<double>();
        public double LocalSiteLocationLongitude() => Get<double>();
        public double LocalSiteLocationHeight() => Get<double>();
        public double HorizAdjustmentOriginNorth() => Get<double>();
        public double HorizAdjustmentOriginEast() => Get<double>();
        public double HorizAdjustmentTranslationNorth() => Get<double>();
        public double HorizAdjustmentTranslationEast() => Get<double>();
        public double HorizAdjustmentRotation() => Get<double>();
        public double HorizAdjustmentScale() => Get<double>();
        public double VertAdjustmentOriginNorth() => Get<double>();
        public double VertAdjustmentOriginEast() => Get<double>();
        public double VertAdjustmentSlopeNorth() => Get<double>();
        public double VertAdjustmentSlopeEast() => Get<double>();
        public double VertAdjustmentConstantAdjustment() => Get<double>();
        public double ValidRegionMaxLat() => Get<double>();
        public double ValidRegionMinLat() => Get<double>();
        public double ValidRegionMaxLng() => Get<double>();
        public double ValidRegionMinLng() => Get<double>();
        public bool HasGeoid() => Get<bool>();
        public bool HasHorizAdjustment() => Get<bool>();
        public bool HasVertAdjustment() => Get<bool>();
        public bool HasLocalSiteParameters() => Get<bool>();
        public bool LocalSiteIsGroundScaleFactorComputed() => Get<bool>();
        public bool DatumHasHeightShiftGridFile() => Get<bool>();
        public bool ZoneHasNorthParallel() => Get<bool>();
        public bool ZoneHasSouthParallel() => Get<bool>();
        public bool ZoneHasOriginScale() => Get<bool>();
        public bool ZoneHasShiftGridFile() => Get<bool>();
        public bool ZoneIsSouthGrid() => Get<bool>();
        public bool ZoneIsWestGrid() => Get<bool>();
        public bool ZoneIsSouthAzimuth() => Get<bool>();
        public bool ZoneRectify() => Get<bool>();
        public bool DatumIsReadOnly() => Get<bool>();
        public bool EllipseIsReadOnly() => Get<bool>();
        public bool GeoidIsReadOnly() => Get<bool>();
        public bool VertAdjustmentIsReadOnly() => Get<bool>();
        public bool ZoneIsReadOnly() => Get<bool>();
        public bool SetSystemName(string value) => Set("SystemName", value);
        public bool SetZoneName(string value) => Set("ZoneName", value);
        public bool SetRecordName(string value) => Set("RecordName", value);
        public bool SetLocalSiteLocationLatitude(double value) => Set("LocalSiteLocationLatitude", value);
        public bool SetLocalSiteLocationLongitude(double value) => Set("LocalSiteLocationLongitude", value);
        public bool SetLocalSiteLocationHeight(double value) => Set("LocalSiteLocationHeight", value);
        public bool SetLocalSiteNorthingOffset(double value) => Set("LocalSiteNorthingOffset", value);
        public bool SetLocalSiteEastingOffset(double value) => Set("LocalSiteEastingOffset", value);
        public bool SetLocalSiteGroundScaleFactor(double value) => Set("LocalSiteGroundScaleFactor", value);
        public bool SetLocalSiteIsGroundScaleFactorComputed(bool value) => Set("LocalSiteIsGroundScaleFactorComputed", value);
    }
}
