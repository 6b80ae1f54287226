using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Lsl.Internal
{
    /// <summary>
    /// The shared pieces of coordinate systems: the WGS84 datum, the known ellipsoids, the
    /// geofiles that ship with the app, and the parameters of each projection type.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    internal static class CrsManager
    {
        private static readonly Ellipsoid[] KnownEllipsoids =
        {
            new Ellipsoid("WGS 1984", 6378137.0, 298.257223563),
            new Ellipsoid("GRS 1980", 6378137.0, 298.257222101),
            new Ellipsoid("Bessel 1841", 6377397.155, 299.1528128),
            new Ellipsoid("Clarke 1866", 6378206.4, 294.9786982),
            new Ellipsoid("International 1924", 6378388.0, 297.0),
            new Ellipsoid("Airy 1830", 6377563.396, 299.3249646)
        };

        // The predefined geofiles: the ones that ship with the app.
        private static readonly string[] PreDatumGrids = { "NAD27 Conus.dgf", "NTv2 Canada.dgf" };
        private static readonly GeoidModel[] PreGeoidModels = { new GeoidModel("EGM96 (Global)", "EGM96.ggf"), new GeoidModel("EGM2008 (Global)", "EGM2008.ggf") };
        private static readonly ShiftGrid[] PreShiftGrids = { new ShiftGrid("OSTN15", "OSTN15.sgf") };
        private static readonly string[] PreProjectionGrids = { "RD.pjg" };

        /// <summary>
        /// The WGS84 datum, copied by the systems that have no datum transformation.
        /// </summary>
        public static readonly Datum Dt_WGS1984 = new Datum("WGS 1984", KnownEllipsoids[0], DatumTransformationDirections.LocalToWGS84, 0.0, 0.0, 0.0);

        public static readonly ProjParamDesc Ppd_Scale = new ProjParamDesc("Scale");
        public static readonly ProjParamDesc Ppd_Ori_Lat = new ProjParamDesc("Origin latitude");
        public static readonly ProjParamDesc Ppd_Ori_Lon = new ProjParamDesc("Origin longitude");
        public static readonly ProjParamDesc Ppd_False_Northing = new ProjParamDesc("False northing");
        public static readonly ProjParamDesc Ppd_False_Easting = new ProjParamDesc("False easting");
        public static readonly ProjParamDesc Ppd_Lat_Parallel_1 = new ProjParamDesc("Parallel 1");
        public static readonly ProjParamDesc Ppd_Lat_Parallel_2 = new ProjParamDesc("Parallel 2");
        public static readonly ProjParamDesc Ppd_Azimuth = new ProjParamDesc("Azimuth");
        public static readonly ProjParamDesc Ppd_Azimuth_Type = new ProjParamDesc("Azimuth type");
        public static readonly ProjParamDesc Ppd_Origin_Type = new ProjParamDesc("Origin type");
        public static readonly ProjParamDesc Ppd_Is_Rectified_Coordinates = new ProjParamDesc("Rectified coordinates");
        public static readonly ProjParamDesc Ppd_Pt1_Lat = new ProjParamDesc("Point 1 latitude");
        public static readonly ProjParamDesc Ppd_Pt1_Lon = new ProjParamDesc("Point 1 longitude");
        public static readonly ProjParamDesc Ppd_Pt2_Lat = new ProjParamDesc("Point 2 latitude");
        public static readonly ProjParamDesc Ppd_Pt2_Lon = new ProjParamDesc("Point 2 longitude");
        public static readonly ProjParamDesc Ppd_Pole = new ProjParamDesc("Pole");
        public static readonly ProjParamDesc Ppd_Ferro_Constant = new ProjParamDesc("Ferro constant");
        public static readonly ProjParamDesc Ppd_Denmark_Area = new ProjParamDesc("Area");
        public static readonly ProjParamDesc Ppd_Proj_Gridfile = new ProjParamDesc("Projection grid file");
        public static readonly ProjParamDesc Ppd_Is_South_Azimuth = new ProjParamDesc("South azimuth");
        public static readonly ProjParamDesc Ppd_Is_North_Positive = new ProjParamDesc("North positive");
        public static readonly ProjParamDesc Ppd_Is_East_Positive = new ProjParamDesc("East positive");
        public static readonly ProjParamDesc Ppd_ProjCSEPSG = new ProjParamDesc("Projected system EPSG");
        public static readonly ProjParamDesc Ppd_CompdCSEPSG = new ProjParamDesc("Compound system EPSG");

        // The types that carry an origin scale, and those that carry a central point and false
        // origin, as the JobXML export writes them.
        private static readonly ProjectionTypes[] ScaledTypes =
        {
            ProjectionTypes.Mercator, ProjectionTypes.TransverseMercator, ProjectionTypes.Lambert1Parallel, ProjectionTypes.ObliqueMercatorAngle,
            ProjectionTypes.ObliqueConformalCylindrical, ProjectionTypes.ObliqueStereographic, ProjectionTypes.UPS, ProjectionTypes.CassiniSoldner,
            ProjectionTypes.Krovak, ProjectionTypes.StereographicDouble
        };
        private static readonly ProjectionTypes[] CentredTypes =
            ScaledTypes.Concat(new[] { ProjectionTypes.Lambert2Parallel, ProjectionTypes.AlbersEqualAreaConic }).ToArray();

        /// <summary>
        /// The known ellipsoid of this name and values, or a new ellipsoid when none matches.
        /// </summary>
        public static Ellipsoid GetProperEllipsoid(string name, double semiMajorA, double inverseFlat)
        {
            return KnownEllipsoids.FirstOrDefault(e => String.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase)
                    && Math.Abs(e.SemiMajorA - semiMajorA) < 1e-4 && Math.Abs(e.InverseFlat - inverseFlat) < 1e-7)
                ?? new Ellipsoid(name, semiMajorA, inverseFlat);
        }

        /// <summary>
        /// The predefined datum grid file of this name, or null.
        /// </summary>
        public static string FindPreDatumGrid(string fileName)
        {
            return PreDatumGrids.FirstOrDefault(f => String.Equals(f, fileName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The predefined geoid model whose file has this name, or null.
        /// </summary>
        public static GeoidModel FindPreGeoidModel(string fileName)
        {
            return PreGeoidModels.FirstOrDefault(g => String.Equals(g.FileName, fileName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The predefined shift grid whose file has this name, or null.
        /// </summary>
        public static ShiftGrid FindPreShiftGrid(string fileName)
        {
            return PreShiftGrids.FirstOrDefault(s => String.Equals(s.FileName, fileName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The predefined projection grid file of this name, or null.
        /// </summary>
        public static string FindPreProjectionGrid(string fileName)
        {
            return PreProjectionGrids.FirstOrDefault(f => String.Equals(f, fileName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The parameters of a projection type in their order: those the JobXML export writes for
        /// it, then the grid orientation and the EPSG codes every projection has.
        /// </summary>
        internal static IEnumerable<ProjParamDesc> GetParamDescsByTypeInternal(ProjectionTypes pt)
        {
            var descs = new List<ProjParamDesc>();
            if (pt == ProjectionTypes.UPS)
            {
                descs.Add(Ppd_Pole);
            }
            if (ScaledTypes.Contains(pt))
            {
                descs.Add(Ppd_Scale);
            }
            if (CentredTypes.Contains(pt))
            {
                descs.AddRange(new[] { Ppd_Ori_Lat, Ppd_Ori_Lon, Ppd_False_Northing, Ppd_False_Easting });
            }
            switch (pt)
            {
                case ProjectionTypes.Lambert2Parallel:
                case ProjectionTypes.AlbersEqualAreaConic:
                    descs.AddRange(new[] { Ppd_Lat_Parallel_1, Ppd_Lat_Parallel_2 });
                    break;
                case ProjectionTypes.ObliqueMercatorAngle:
                    descs.AddRange(new[] { Ppd_Azimuth, Ppd_Azimuth_Type, Ppd_Origin_Type, Ppd_Is_Rectified_Coordinates });
                    break;
                case ProjectionTypes.ObliqueMercatorTwoPoints:
                    descs.AddRange(new[] { Ppd_Pt1_Lat, Ppd_Pt1_Lon, Ppd_Pt2_Lat, Ppd_Pt2_Lon });
                    break;
                case ProjectionTypes.Krovak:
                    descs.Add(Ppd_Ferro_Constant);
                    break;
                case ProjectionTypes.Denmark:
                    descs.Add(Ppd_Denmark_Area);
                    break;
                case ProjectionTypes.ProjectionGrid:
                    descs.Add(Ppd_Proj_Gridfile);
                    break;
            }
            descs.AddRange(new[] { Ppd_Is_South_Azimuth, Ppd_Is_North_Positive, Ppd_Is_East_Positive, Ppd_ProjCSEPSG, Ppd_CompdCSEPSG });
            return descs;
        }
    }
}
