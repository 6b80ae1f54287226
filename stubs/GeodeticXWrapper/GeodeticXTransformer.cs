// Stands in for the geodetic transformation engine's wrapper (GeodeticXWrapper): a transformer built
// from a coordinate-system record. It converts geographic to and from geocentric coordinates on the
// record's ellipsoid, and geographic to and from grid coordinates for the zone types ProjNET
// projects, handing the projection to ProjNET. It applies no datum, geoid, grid or adjustment.
using System;
using System.Collections.Generic;
using Brimeto.CsdManagementWrapper;
using Brimeto.Ems.Lsi;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace Brimeto.GeodeticXWrapper
{
    /// <summary>
    /// A transformer of one coordinate-system record, built from the record's values at the time.
    /// </summary>
    public class GeodeticXTransformer : IGeodeticXTransformer
    {
        private const double Step = 1e-6;
        private readonly double a;
        private readonly double e2;
        private Dictionary<(CoordinateTypes, CoordinateTypes), MathTransform> transforms = new Dictionary<(CoordinateTypes, CoordinateTypes), MathTransform>();

        /// <summary>
        /// Builds the transformer; throws ArgumentException when the record's ellipsoid is not a
        /// real one, and what ProjNET throws when it refuses the zone's parameters.
        /// </summary>
        public GeodeticXTransformer(ICoordinateSystem record)
        {
            a = record.EllipseA();
            double inverseFlat = record.EllipseInverseFlat();
            if (!(a > 0.0) || !(inverseFlat > 1.0) || Double.IsInfinity(a) || Double.IsInfinity(inverseFlat))
            {
                throw new ArgumentException("The record's ellipsoid is not valid", "record");
            }
            e2 = (2.0 - 1.0 / inverseFlat) / inverseFlat;

            var factory = new CoordinateSystemFactory();
            var datum = factory.CreateHorizontalDatum("datum", DatumType.HD_Geocentric,
                factory.CreateFlattenedSphere("ellipsoid", a, inverseFlat, LinearUnit.Metre), null);
            var geographic = factory.CreateGeographicCoordinateSystem("geographic", AngularUnit.Degrees, datum, PrimeMeridian.Greenwich,
                new AxisInfo("Lon", AxisOrientationEnum.East), new AxisInfo("Lat", AxisOrientationEnum.North));
            var geocentric = factory.CreateGeocentricCoordinateSystem("geocentric", datum, LinearUnit.Metre, PrimeMeridian.Greenwich);
            Add(CoordinateTypes.LocalLLH, CoordinateTypes.LocalXYZ, geographic, geocentric);

            string projection = ProjNetName(record);
            if (projection != null)
            {
                var parameters = new List<ProjectionParameter>
                {
                    new ProjectionParameter("latitude_of_origin", Degrees(record.ZoneOriginLatitude())),
                    new ProjectionParameter("central_meridian", Degrees(record.ZoneOriginLongitude())),
                    new ProjectionParameter("scale_factor", record.ZoneOriginScale()),
                    new ProjectionParameter("false_easting", record.ZoneOriginEast()),
                    new ProjectionParameter("false_northing", record.ZoneOriginNorth()),
                    new ProjectionParameter("standard_parallel_1", Degrees(record.ZoneNorthParallel())),
                    new ProjectionParameter("standard_parallel_2", Degrees(record.ZoneSouthParallel()))
                };
                var grid = factory.CreateProjectedCoordinateSystem("grid", geographic,
                    factory.CreateProjection(projection, projection, parameters), LinearUnit.Metre,
                    new AxisInfo("East", AxisOrientationEnum.East), new AxisInfo("North", AxisOrientationEnum.North));
                Add(CoordinateTypes.LocalLLH, CoordinateTypes.GridNEE, geographic, grid);
            }
        }

        public geoErrorCode Transform(CoordinateTypes fromType, double fromX, double fromY, double fromZ,
            CoordinateTypes toType, out double toX, out double toY, out double toZ)
        {
            ObjectDisposedException.ThrowIf(transforms == null, this);
            toX = Double.NaN;
            toY = Double.NaN;
            toZ = Double.NaN;
            MathTransform transform;
            if (!transforms.TryGetValue((fromType, toType), out transform))
            {
                return geoErrorCode.geo_notSupported;
            }
            if (!Double.IsFinite(fromX) || !Double.IsFinite(fromY) || !Double.IsFinite(fromZ))
            {
                return geoErrorCode.geo_badInput;
            }

            // ProjNET takes geographic as longitude, latitude in degrees, and grid as east, north.
            double x = fromType == CoordinateTypes.LocalLLH ? Degrees(fromY) : fromType == CoordinateTypes.GridNEE ? fromY : fromX;
            double y = fromType == CoordinateTypes.LocalLLH ? Degrees(fromX) : fromType == CoordinateTypes.GridNEE ? fromX : fromY;
            var (rx, ry, rz) = transform.Transform(x, y, fromZ);
            if (!Double.IsFinite(rx) || !Double.IsFinite(ry) || !Double.IsFinite(rz))
            {
                return geoErrorCode.geo_badInput;
            }
            toX = toType == CoordinateTypes.LocalLLH ? ry * Math.PI / 180.0 : toType == CoordinateTypes.GridNEE ? ry : rx;
            toY = toType == CoordinateTypes.LocalLLH ? rx * Math.PI / 180.0 : toType == CoordinateTypes.GridNEE ? rx : ry;
            toZ = rz;
            return geoErrorCode.geo_noErr;
        }

        public geoErrorCode Transform(CoordinateTypes fromType, ref double fromTime, double fromX, double fromY, double fromZ,
            CoordinateTypes toType, ref double toTime, ref double toX, ref double toY, ref double toZ)
        {
            toTime = fromTime;
            return Transform(fromType, fromX, fromY, fromZ, toType, out toX, out toY, out toZ);
        }

        public geoErrorCode CombinedFactor(CoordinateTypes fromType, double x, double y, double z, out double combinedScaleFactor)
        {
            combinedScaleFactor = Double.NaN;
            double latitude = x, longitude = y, height = z, n1 = 0, e1 = 0, n2 = 0, e2_ = 0, h;
            var code = fromType == CoordinateTypes.GridNEE ? Transform(fromType, x, y, z, CoordinateTypes.LocalLLH, out latitude, out longitude, out height)
                : fromType == CoordinateTypes.LocalLLH ? geoErrorCode.geo_noErr : geoErrorCode.geo_notSupported;
            if (code == geoErrorCode.geo_noErr)
            {
                code = Transform(CoordinateTypes.LocalLLH, latitude - Step, longitude, height, CoordinateTypes.GridNEE, out n1, out e1, out h);
            }
            if (code == geoErrorCode.geo_noErr)
            {
                code = Transform(CoordinateTypes.LocalLLH, latitude + Step, longitude, height, CoordinateTypes.GridNEE, out n2, out e2_, out h);
            }
            if (code != geoErrorCode.geo_noErr)
            {
                return code;
            }

            // The point scale is the grid distance of a short step along the meridian over its
            // length on the ellipsoid; the elevation factor is R / (R + h) with R the mean radius
            // of curvature.
            double w = 1.0 - e2 * Math.Sin(latitude) * Math.Sin(latitude);
            double meridian = a * (1.0 - e2) / Math.Pow(w, 1.5);
            double radius = Math.Sqrt(meridian * a / Math.Sqrt(w));
            double pointScale = Math.Sqrt((n2 - n1) * (n2 - n1) + (e2_ - e1) * (e2_ - e1)) / (meridian * 2.0 * Step);
            combinedScaleFactor = pointScale * radius / (radius + height);
            return geoErrorCode.geo_noErr;
        }

        public void Dispose()
        {
            transforms = null;
        }

        private void Add(CoordinateTypes from, CoordinateTypes to, CoordinateSystem fromSystem, CoordinateSystem toSystem)
        {
            var transform = new CoordinateTransformationFactory().CreateFromCoordinateSystems(fromSystem, toSystem).MathTransform;
            transforms[(from, to)] = transform;
            transforms[(to, from)] = transform.Inverse();
        }

        private static double Degrees(double radians)
        {
            return radians * 180.0 / Math.PI;
        }

        /// <summary>
        /// ProjNET's name of the zone's projection, or null when ProjNET has none for it.
        /// </summary>
        private static string ProjNetName(ICoordinateSystem record)
        {
            switch (record.ZoneType())
            {
                case csmZoneTypes.adjZONE_TRANSVERSE_MERCATOR:
                    return "transverse_mercator";
                case csmZoneTypes.adjZONE_MERCATOR:
                    return "mercator_1sp";
                case csmZoneTypes.adjZONE_CASSINI_SOLDNER:
                    return "cassini_soldner";
                case csmZoneTypes.adjZONE_OBLIQUE_STEREOGRAPHIC:
                    return "oblique_stereographic";
                case csmZoneTypes.adjZONE_ALBERS_EQUAL_AREA:
                    return "albers";
                case csmZoneTypes.adjZONE_LAMBERT_CONFORMAL_CONIC:
                    return record.ZoneHasNorthParallel() && record.ZoneHasSouthParallel() ? "lambert_conformal_conic_2sp" : null;
                default:
                    return null;
            }
        }
    }
}
