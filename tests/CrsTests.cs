/*
 * Exercises Crs, built from a CoordinateSystemRecord that starts as UTM 33 North on WGS84 and
 * takes per-test overrides. The tests check how Crs derives the datum, geoid, shift grid,
 * projection parameters and adjustments from the record. They also check conversions between local
 * geodetic, grid and Cartesian coordinates, and export to JXL, to a site entity and to a text
 * dump. Record applies the base tuples first and each test's own values after them, so a test's
 * value is set after the base value of the same name. Every Crs is disposed through using, and the
 * last test checks what Dispose releases.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Brimeto.CsdManagementWrapper;
using Brimeto.Ems.CoreX;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Lsl.Internal;
using Xunit;
using static Brimeto.CsdManagementWrapper.csmZoneTypes;
using static Brimeto.Ems.Lsi.CoordinateTypes;
using static Brimeto.Ems.Lsi.ProjectionTypes;
using static Brimeto.Ems.Lsl.Internal.CrsManager;

namespace Brimeto.Ems.Tests
{
    public class CrsTests
    {
        // UTM zone 33 North on WGS84, as the database holds it (angles in radians).
        private static readonly (string, object)[] Utm33 =
        {
            ("SystemName", "UTM"), ("ZoneName", "33 North"), ("RecordName", "UTM 33N"), ("ZoneSystemId", 33),
            ("DatumName", "WGS 1984"), ("EllipseName", "WGS 1984"), ("EllipseA", 6378137.0), ("EllipseInverseFlat", 298.257223563),
            ("ZoneType", adjZONE_TRANSVERSE_MERCATOR), ("ZoneOriginLongitude", Rad(15)), ("ZoneOriginScale", 0.9996),
            ("ZoneOriginEast", 500000.0), ("ProjCSEPSG", 32633u)
        };

        /// <summary>
        /// Record angles are in radians, so tests write degrees and convert here; for example
        /// Rad(15) is about 0.261799.
        /// </summary>
        private static double Rad(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// Applies the base UTM 33N values, then the overrides in order. Each Set must return true,
        /// with the field name as the failure message, so a misspelt name or a refused value fails
        /// the test at setup rather than in a later assertion.
        /// </summary>
        private static CoordinateSystemRecord Record(params (string Name, object Value)[] values)
        {
            var record = new CoordinateSystemRecord();
            foreach (var (name, value) in Utm33.Concat(values))
            {
                Assert.True(record.Set(name, value), name);
            }
            return record;
        }

        /// <summary>
        /// Wraps the record in a Crs stamped with the current UTC time. The caller owns the result
        /// and must dispose it.
        /// </summary>
        private static Crs Build(params (string, object)[] values)
        {
            return new Crs(Record(values), DateTime.UtcNow);
        }

        /// <summary>
        /// ToJxl appends its output to the given parent, so the test reads the CoordinateSystem
        /// element back from a throwaway Environment element. The result is null if no such element
        /// was written.
        /// </summary>
        private static XElement Jxl(Crs crs, bool southAzimuthGridOnly = false)
        {
            var environment = new XElement("Environment");
            crs.ToJxl(environment, southAzimuthGridOnly);
            return environment.Element("CoordinateSystem");
        }

        /// <summary>
        /// Throws if either element is absent, which fails the test, so it also acts as a presence
        /// check.
        /// </summary>
        private static string V(XElement parent, string child, string grandchild)
        {
            return parent.Element(child).Element(grandchild).Value;
        }

        /// <summary>
        /// Invariant culture keeps parsing of the exported decimal numbers independent of the
        /// machine's locale.
        /// </summary>
        private static double N(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rounds only doubles, to 9 decimal places, so degrees converted from radians compare
        /// equal despite floating-point residue. Strings, bools and ints pass through unchanged.
        /// </summary>
        private static object Round(object value)
        {
            return value is double number ? Math.Round(number, 9) : value;
        }

        [Theory]
        [InlineData(DatumType.NONE)]
        [InlineData(DatumType.THREE_PARAMETER)]
        [InlineData(DatumType.SEVEN_PARAMETER)]
        [InlineData(DatumType.GRID)]
        [InlineData(DatumType.RTCM_GRID)]
        [InlineData((DatumType)99)]
        public void BuildsTheDatumOfEachType(DatumType type)
        {
            // Every datum field is set at once so each case can show it takes up only the fields
            // of its own type. A scale of 1.0000025 is 1 + 2.5e-6, which the seven-parameter case
            // reads as 2.5 ppm.
            using var crs = Build(("DatumType", type), ("DatumTranslationX", 10.0), ("DatumRotationZ", 1e-6), ("DatumScale", 1.0000025),
                ("DatumLatitudeShiftGridFileName", "NAD27 Conus.dgf"), ("DatumLongitudeShiftGridFileName", "mine.dgf"),
                ("DatumRtdFileName", "a.rtd"), ("GlobalDatumEPSG", 6326u));
            var datum = crs.Datum;
            // (DatumType)99 matches no defined type, so the Crs must report that it can neither
            // show or edit it nor transform with RTX.
            Assert.Equal(type != (DatumType)99, crs.CanShowOrEdit);
            Assert.Equal(type != (DatumType)99, crs.CanTransformRtx);
            switch (type)
            {
                case DatumType.NONE:
                    // With no datum the Crs falls back to WGS 1984, sharing that datum's ellipsoid
                    // instance.
                    Assert.Equal(Dt_WGS1984.Name, datum.Name);
                    Assert.Same(Dt_WGS1984.Ellipsoid, datum.Ellipsoid);
                    // Building and disposing a second Crs must leave this one's RTX capability
                    // unchanged.
                    Build().Dispose();
                    Assert.True(crs.CanTransformRtx);
                    break;
                case DatumType.THREE_PARAMETER:
                    Assert.Equal(10.0, datum.TranslationX);
                    // Assert.Same checks that the three-parameter datum shares the WGS 1984
                    // ellipsoid object itself, not a copy.
                    Assert.Same(Dt_WGS1984.Ellipsoid, datum.Ellipsoid);
                    break;
                case DatumType.SEVEN_PARAMETER:
                    Assert.Equal(2.5, datum.ScalePpm, 6);
                    Assert.Equal(1e-6, datum.RotationZ.Value);
                    break;
                case DatumType.GRID:
                    Assert.Equal("mine.dgf", datum.LongitudeGridFile);
                    // With these two names, the latitude shift file lands in the predefined list
                    // and the longitude file in the customized one.
                    Assert.Equal(new[] { "NAD27 Conus.dgf" }, crs.PreDefinedGeofiles);
                    Assert.Equal(new[] { "mine.dgf" }, crs.CustomizedGeofiles);
                    break;
                case DatumType.RTCM_GRID:
                    Assert.Equal("a.rtd", datum.RtdFile);
                    break;
                default:
                    // An unknown type yields no datum, no projection, no geofile list and no
                    // transform. Returning here skips the EPSG check below, which would
                    // dereference the null datum.
                    Assert.Null(datum);
                    Assert.Null(crs.Projection);
                    Assert.Null(crs.PreDefinedGeofiles);
                    Assert.False(crs.CanTransform);
                    return;
            }
            // Every defined datum type carries the global datum EPSG code through from the record.
            Assert.Equal(6326, datum.GlobalDatumEPSG);
        }

        [Theory]
        [InlineData("EGM96.ggf", "OSTN15.sgf", "EGM96 (Global)/OSTN15", true)]
        [InlineData("mine.ggf", "x.grd", "G/x", false)]
        [InlineData("", "", "None/None", false)]
        public void BuildsThePredefinedCustomOrNoGeoidAndShiftGrid(string geoidFile, string gridFile, string names, bool predefined)
        {
            // An empty file name turns HasGeoid or ZoneHasShiftGridFile off. The rows expect a
            // known geoid's display name, or else the record's GeoidName "G" with the grid file
            // name minus its extension. With neither file set, both names read "None".
            using var crs = Build(("HasGeoid", geoidFile != ""), ("GeoidName", "G"), ("GeoidFileName", geoidFile),
                ("ZoneHasShiftGridFile", gridFile != ""), ("ZoneShiftGridFileName", gridFile));
            Assert.Equal(names, crs.Geoid.Name + "/" + crs.ShiftGrid.Name);
            // Only non-empty file names are listed. Per row they all go into one list, predefined
            // or customized, and the other list is empty.
            var files = new[] { geoidFile, gridFile }.Where(f => f != "");
            Assert.Equal(predefined ? files : new string[0], crs.PreDefinedGeofiles);
            Assert.Equal(predefined ? new string[0] : files, crs.CustomizedGeofiles);
        }

        [Theory]
        [InlineData(adjZONE_TRANSVERSE_MERCATOR, false, TransverseMercator)]
        [InlineData(adjZONE_MERCATOR, false, Mercator)]
        [InlineData(adjZONE_LAMBERT_CONFORMAL_CONIC, false, Lambert2Parallel)]
        [InlineData(adjZONE_LAMBERT_CONFORMAL_CONIC, true, Lambert1Parallel)]
        [InlineData(adjZONE_ALBERS_EQUAL_AREA, false, AlbersEqualAreaConic)]
        [InlineData(adjZONE_CASSINI_SOLDNER, false, CassiniSoldner)]
        [InlineData(adjZONE_KROVAK, false, Krovak)]
        [InlineData(adjZONE_NEW_ZEALAND, false, NewZealandMapGrid)]
        [InlineData(adjZONE_OBLIQUE_MERCATOR, false, ObliqueMercatorAngle)]
        [InlineData(adjZONE_OBLIQUE_MERCATOR, true, ObliqueMercatorTwoPoints)]
        [InlineData(adjZONE_OBLIQUE_STEREOGRAPHIC, false, ObliqueStereographic)]
        [InlineData(adjZONE_OBLIQUE_CONFORMAL_CYLINDRICAL, false, ObliqueConformalCylindrical)]
        [InlineData(adjZONE_POLAR_STEREOGRAPHIC, false, UPS)]
        [InlineData(adjZONE_NETHERLANDS, false, RDStereographic)]
        [InlineData(adjZONE_FERRO, false, StereographicDouble)]
        [InlineData(adjZONE_DENMARK, false, Denmark)]
        [InlineData(adjZONE_HUNGARIAN_EOV, false, HungarianEOV)]
        [InlineData(adjZONE_PROJECTION_GRID, false, ProjectionGrid)]
        [InlineData(adjZONE_GRID_SCALE_ONLY, false, NoProjection)]
        [InlineData(adjZONE_AUSTRALIAN_MAP_GRID, false, NoProjection)]
        public void BuildsTheProjectionParametersOfEachZoneTypeInDegrees(csmZoneTypes zone, bool variant, ProjectionTypes expected)
        {
            // Every zone-specific field is set on every row, so each projection type has to pick
            // only its own parameters from a shared superset. The variant flag drops the south
            // parallel and selects the TWO_POINTS azimuth. That turns Lambert into its
            // one-parallel form and oblique Mercator into its two-point form.
            using var crs = Build(("ZoneType", zone), ("ZoneOriginLatitude", Rad(-80)), ("ZoneNorthParallel", Rad(35)), ("ZoneSouthParallel", Rad(25)),
                ("ZoneHasNorthParallel", true), ("ZoneHasSouthParallel", !variant), ("ZoneAzimuth", Rad(45)),
                ("ZoneAzimuthType", variant ? AzimuthType.TWO_POINTS : AzimuthType.EQUATOR), ("ZoneOriginType", OriginType.PROJECTION_CENTRE),
                ("ZonePointOneLatitude", Rad(1)), ("ZonePointOneLongitude", Rad(2)), ("ZonePointTwoLatitude", Rad(3)), ("ZonePointTwoLongitude", Rad(4)),
                ("ZoneFerroConstant", Rad(17.5)), ("ZoneDenmarkCoordinateSystem", DenmarkZoneType.BORNHOLM), ("ZoneGridFileName", "RD.pjg"),
                ("ZoneIsWestGrid", true), ("ZoneRectify", true), ("CompdCSEPSG", 5555u));
            // Only the Australian Map Grid zone is refused for showing or editing. It and the
            // grid-scale-only zone both yield no projection.
            Assert.Equal(zone != adjZONE_AUSTRALIAN_MAP_GRID, crs.CanShowOrEdit);
            if (expected == ProjectionTypes.NoProjection)
            {
                Assert.Null(crs.Projection);
                return;
            }
            // Holds the expected degree value for every parameter descriptor. The projection is
            // checked only on the descriptors it lists, looked up here in its own order. Origin
            // longitude 15 comes from the base Rad(15), so this also checks the radian-to-degree
            // conversion.
            var wanted = new (ProjParamDesc, object)[]
            {
                (Ppd_Ori_Lat, -80.0), (Ppd_Ori_Lon, 15.0), (Ppd_Scale, 0.9996), (Ppd_False_Easting, 500000.0),
                (Ppd_False_Northing, 0.0), (Ppd_Lat_Parallel_1, 35.0), (Ppd_Lat_Parallel_2, 25.0),
                (Ppd_Azimuth, 45.0), (Ppd_Azimuth_Type, "Origin at equator"), (Ppd_Origin_Type, "Origin at center of projection"),
                (Ppd_Is_Rectified_Coordinates, true), (Ppd_Pt1_Lat, 1.0), (Ppd_Pt1_Lon, 2.0), (Ppd_Pt2_Lat, 3.0),
                (Ppd_Pt2_Lon, 4.0), (Ppd_Pole, "South"), (Ppd_Ferro_Constant, 17.5), (Ppd_Denmark_Area, "Bornholm"),
                (Ppd_Proj_Gridfile, "RD.pjg"), (Ppd_Is_South_Azimuth, false), (Ppd_Is_North_Positive, true),
                (Ppd_Is_East_Positive, false)
            }.ToDictionary(p => p.Item1, p => p.Item2);
            var projection = crs.Projection;
            Assert.Equal(expected, projection.Type);
            // Comparing the mapped sequences checks the values and their order together. If the
            // projection lists a descriptor absent from wanted, the lookup throws and the test
            // fails.
            Assert.Equal(projection.Parameters.Select(p => Round(wanted[p])), projection.Values.Select(Round));
            // ProjCSEPSG comes from the base record and CompdCSEPSG from this row. Both are set as
            // uint but must come back as int in the extra values.
            Assert.Equal(new object[] { 32633, 5555 }, projection.ExtraValues);
            Assert.Equal(new[] { Ppd_ProjCSEPSG, Ppd_CompdCSEPSG }, projection.ExtraParameters);
            // The projection grid file counts as a predefined geofile only for the projection-grid
            // zone.
            Assert.Equal(zone == adjZONE_PROJECTION_GRID, crs.PreDefinedGeofiles.Contains("RD.pjg"));
        }

        [Theory]
        [InlineData(false, 0.0, 0.0, false)]
        [InlineData(true, 1e-5, 2e-5, true)]
        [InlineData(true, 0.0, 0.0, false)]
        [InlineData(true, double.NaN, 2e-5, false)]
        public void BuildsTheAdjustmentsAsInclinedPlaneOrConstantOnly(bool adjusted, double slopeNorth, double slopeEast, bool inclined)
        {
            // The rows cover no adjustment, an inclined plane, a zero slope and a NaN slope. When
            // adjustments are off, the horizontal translation and vertical constant read as zero
            // even though they are set.
            using var crs = Build(("HasHorizAdjustment", adjusted), ("HorizAdjustmentTranslationEast", 3.0),
                ("HasVertAdjustment", adjusted), ("VertAdjustmentSlopeNorth", slopeNorth), ("VertAdjustmentSlopeEast", slopeEast),
                ("VertAdjustmentConstantAdjustment", 0.12));
            Assert.Equal(adjusted ? 3.0 : 0.0, crs.HorizAdjustment.TranslationEast);
            Assert.Equal(adjusted, crs.VertAdjustment != VerticalAdjustment.None);
            // A zero or NaN slope falls back to a constant-only vertical adjustment, whose east
            // slope then reads 0.
            Assert.Equal(inclined, crs.VertAdjustment.IsInclinedPlane);
            Assert.Equal(inclined ? 2e-5 : 0.0, crs.VertAdjustment.SlopeEast);
            Assert.Equal(adjusted ? 0.12 : 0.0, crs.VertAdjustment.Constant);
        }

        [Fact]
        public void TransformsBothWaysInDegreesWithTheCombinedFactor()
        {
            // The plain base record can transform but reports no RTX transform.
            using var crs = Build();
            Assert.True(crs.CanTransform);
            Assert.False(crs.CanTransformRtx);
            // On the 15°E central meridian the easting equals the 500000 false easting. 5761038.2
            // is the expected northing for 52°N at scale 0.9996.
            Assert.True(crs.Transform(LocalLLH, 52.0, 15.0, 0.0, GridNEE, out double north, out double east, out double z));
            Assert.Equal(500000.0, east, 6);
            Assert.Equal(5761038.2, north, 1);
            double fromTime = 2024.5, toTime = 0.0;
            // The epoch passed in comes back unchanged as the target epoch.
            Assert.True(crs.Transform(GridNEE, ref fromTime, north + 1000.0, east + 2000.0, 10.0, LocalLLH, ref toTime, out double x, out double y, out z));
            Assert.Equal(2024.5, toTime);
            // Converting back must recover the offset grid point and height to 6 decimals.
            Assert.True(crs.Transform(LocalLLH, x, y, z, GridNEE, out x, out y, out z));
            Assert.Equal(new[] { north + 1000.0, east + 2000.0, 10.0 }.Select(v => Math.Round(v, 6)), new[] { x, y, z }.Select(v => Math.Round(v, 6)));
            // Latitude 0 and longitude 90 at height 0 lies on the equator on the Y axis, so Y
            // equals the semi-major axis, 6378137.
            Assert.True(crs.Transform(LocalLLH, 0.0, 90.0, 0.0, LocalXYZ, out x, out y, out z));
            Assert.Equal(6378137.0, y, 6);
            // This pair of systems fails, returning false with NaN outputs.
            Assert.False(crs.Transform(LocalXYZ, x, y, z, GridNEE, out x, out y, out z));
            Assert.True(double.IsNaN(x));
            // On the central meridian the combined factor is just the scale factor, 0.9996.
            Assert.True(crs.CombinedFactor(LocalLLH, 52.0, 15.0, 0.0, out double factor));
            Assert.Equal(0.9996, factor, 8);
            // At 637 m height the elevation factor is about 1 - 637/6.37e6, which is 1 - 1e-4. The
            // combined factor is therefore 0.9996 × 0.9999, checked to 6 decimals.
            Assert.True(crs.CombinedFactor(GridNEE, north, east, 637.0, out factor));
            Assert.Equal(0.9996 * (1 - 1e-4), factor, 6);
        }

        [Fact]
        public void RecreateTransformerBuildsTheEngineFromTheEditedRecordAndWithoutOneNothingConverts()
        {
            // A zero semi-major axis leaves the Crs without a transform engine.
            var record = Record(("EllipseA", 0.0));
            using var crs = new Crs(record, DateTime.UtcNow);
            Assert.False(crs.CanTransform);
            double time = 1.0;
            // Without an engine, transforms return false with NaN outputs and the combined factor
            // falls back to 1.
            Assert.False(crs.Transform(LocalLLH, ref time, 1.0, 2.0, 3.0, GridNEE, ref time, out double x, out double y, out double z));
            Assert.True(double.IsNaN(z));
            Assert.False(crs.CombinedFactor(LocalLLH, 1.0, 2.0, 3.0, out double factor));
            Assert.Equal(1.0, factor);
            // RecreateTransformer rebuilds from the record's current values. It still fails with
            // the zero axis, and succeeds once the record the Crs holds is edited in place.
            Assert.False(crs.RecreateTransformer());
            Assert.True(record.Set("EllipseA", 6378137.0));
            Assert.True(crs.RecreateTransformer());
            Assert.True(crs.Transform(LocalLLH, 1.0, 2.0, 3.0, GridNEE, out x, out y, out z));
        }

        [Theory]
        [InlineData("No datum no projection", false, "NoProjection", "IncreasingSouthEast", "6378137")]
        [InlineData("Grid scale 1.0", true, "ScaleOnly", "IncreasingSouthWest", "")]
        [InlineData("No_Grid_Empty", true, "NoProjection", "IncreasingNorthEast", "6378137")]
        public void ToJxlWritesThePlaceholderZones(string zoneName, bool southAzimuthGridOnly, string type, string orientation, string earthRadius)
        {
            // Each row's zone name marks a placeholder zone. Its export blanks the system name and
            // writes NoDatum and NoAdjustment, despite the three-parameter datum and horizontal
            // adjustment set here, but still writes the geoid name.
            using var crs = Build(("ZoneName", zoneName), ("DatumType", DatumType.THREE_PARAMETER), ("ZoneIsSouthGrid", true), ("HasHorizAdjustment", true),
                ("GeoidName", "EGM96"));
            // The rows expect orientations of south-east, south-west (with southAzimuthGridOnly
            // on) and north-east. The grid-scale row leaves the earth radius empty.
            var jxl = Jxl(crs, southAzimuthGridOnly);
            Assert.Equal("", jxl.Element("SystemName").Value);
            Assert.Equal(type, V(jxl, "Projection", "Type"));
            Assert.Equal(orientation, V(jxl, "Projection", "GridOrientation"));
            Assert.Equal(earthRadius, V(jxl, "Ellipsoid", "EarthRadius"));
            Assert.Equal("NoDatum", V(jxl, "Datum", "Type"));
            Assert.Equal("NoAdjustment", V(jxl, "HorizontalAdjustment", "Type"));
            Assert.Equal("EGM96", V(jxl, "VerticalAdjustment", "GeoidName"));
        }

        [Theory]
        [InlineData(DatumType.NONE, 10.0, "NoDatum", "Type", "NoDatum")]
        [InlineData(DatumType.THREE_PARAMETER, 10.0, "ThreeParameter", "TranslationX", "-10")]
        [InlineData(DatumType.THREE_PARAMETER, double.NaN, "ThreeParameter", "TranslationX", "")]
        [InlineData(DatumType.SEVEN_PARAMETER, 10.0, "SevenParameter", "TranslationX", "-10")]
        [InlineData(DatumType.GRID, 10.0, "GridDatum", "GridName", "WGS 1984")]
        [InlineData(DatumType.RTCM_GRID, 10.0, "RTCMGrid", "GridName", "a.b")]
        public void ToJxlWritesRealZonesOfEachDatumType(DatumType type, double dx, string datumType, string element, string value)
        {
            // The rows expect the RTD file "a.b.rtd" to appear as grid name "a.b", with only the
            // last extension dropped. Translation X is written with its sign flipped, and a NaN
            // translation is written as an empty element.
            using var crs = Build(("DatumType", type), ("DatumTranslationX", dx), ("DatumScale", 1.0000025), ("DatumRtdFileName", "a.b.rtd"),
                ("HasVertAdjustment", true), ("VertAdjustmentConstantAdjustment", 0.5), ("GeoidName", "EGM96"));
            // Latitude and longitude go in as radians, and the export writes them back in degrees.
            Assert.True(crs.SetLocalSite(Rad(52), Rad(15), 100.0, 1.0, 2.0));
            var jxl = Jxl(crs);
            Assert.Equal(15.0, N(V(jxl, "Projection", "CentralLongitude")), 9);
            // The RTCM grid row leaves the earth radius empty, while the other rows write the
            // semi-major axis.
            Assert.Equal(type == DatumType.RTCM_GRID ? "" : "6378137", V(jxl, "Ellipsoid", "EarthRadius"));
            Assert.Equal(datumType, V(jxl, "Datum", "Type"));
            Assert.Equal(value, jxl.Element("Datum").Element(element).Value);
            if (type == DatumType.SEVEN_PARAMETER)
            {
                // The stored scale 1.0000025 (+2.5 ppm) exports as 0.9999975, its ppm sign flipped
                // like the translation.
                Assert.Equal(0.9999975, N(V(jxl, "Datum", "Scale")), 12);
            }
            Assert.Equal("KeyedInGroundScaleFactor", V(jxl, "LocalSite", "Type"));
            Assert.Equal(52.0, N(V(jxl, "LocalSite", "ProjectLocationLatitude")), 9);
            // A vertical constant set alongside a geoid name exports as geoid model and inclined
            // plane.
            Assert.Equal("GeoidModelAndInclinedPlane", V(jxl, "VerticalAdjustment", "Type"));
            Assert.Equal("0.5", V(jxl, "VerticalAdjustment", "ConstantAdjustment"));
        }

        [Fact]
        public void ToSiteEntityCopiesTheRecordInRadians()
        {
            using var crs = Build(("DatumType", DatumType.GRID));
            var site = crs.ToSiteEntity();
            Assert.Equal("UTM", site.GroupName);
            Assert.Equal(33, site.ZoneID);
            Assert.Equal(DatumType.GRID, site.DatumType);
            Assert.Equal(adjZONE_TRANSVERSE_MERCATOR, site.ZoneType);
            // The angle passes through unconverted, so origin longitude stays Rad(15).
            Assert.Equal(Rad(15), site.ZoneOriginLongitude);
        }

        [Fact]
        public void DumpListsTheRawValues()
        {
            using var crs = Build(("DatumType", DatumType.SEVEN_PARAMETER));
            var dump = crs.Dump();
            // Each raw value is written as "name: value" on its own line, with enums shown by
            // member name.
            Assert.Contains("ZoneName: 33 North" + Environment.NewLine, dump);
            Assert.Contains("DatumType: SEVEN_PARAMETER" + Environment.NewLine, dump);
        }

        [Fact]
        public void LocalSiteSettersApplyWhatTheRecordAcceptsAndReportARefusal()
        {
            using var crs = Build();
            Assert.True(crs.SetLocalSiteGroundScaleFactor(1.0001));
            // A zero ground scale factor is refused with false, and the earlier 1.0001 stays in
            // place.
            Assert.False(crs.SetLocalSiteGroundScaleFactor(0.0));
            Assert.Equal(1.0001, crs.GetLocalSiteGroundScaleFactor());
            Assert.True(crs.SetLocalSiteIsGroundScaleFactorComputed(true));
            // Longitude 200° makes SetLocalSite report false. The export below still shows
            // latitude 45, so the parts the record accepts are applied anyway.
            Assert.False(crs.SetLocalSite(Rad(45), Rad(200), 0.0, 0.0, 0.0));
            var site = Jxl(crs).Element("LocalSite");
            // Marking the factor as computed switches the exported type to
            // CalculatedGroundScaleFactor.
            Assert.Equal("CalculatedGroundScaleFactor", site.Element("Type").Value);
            Assert.Equal(45.0, N(site.Element("ProjectLocationLatitude").Value), 9);
            // Latitude 95° is refused in the same way.
            Assert.False(crs.SetLocalSite(Rad(95), 0.0, 0.0, 0.0, 0.0));
        }

        [Fact]
        public void RenamingRenamesRecordAndZoneUnlessTheNameIsBlank()
        {
            var record = Record();
            using var crs = new Crs(record, DateTime.UtcNow);
            // The whitespace-only name is ignored. The earlier rename writes through to the
            // record's zone name.
            crs.Name = "Site A";
            crs.Name = " ";
            Assert.Equal("Site A", crs.Name);
            Assert.Equal("Site A", record.ZoneName());
            Assert.True(crs.SetSystemName("Custom"));
            // An empty system name is refused and leaves "Custom" in place.
            Assert.False(crs.SetSystemName(""));
            Assert.Equal("Custom", record.SystemName());
        }

        [Fact]
        public void DisposeReleasesTheRecordAndTheTransformer()
        {
            var record = Record();
            var crs = new Crs(record, DateTime.UtcNow);
            // Disposing the Crs also disposes the record passed to it, and any later Transform
            // throws ObjectDisposedException.
            crs.Dispose();
            Assert.True(record.IsDisposed);
            Assert.Throws<ObjectDisposedException>(() => crs.Transform(LocalLLH, 0.0, 0.0, 0.0, LocalXYZ, out _, out _, out _));
        }
    }
}
