using Brimeto.Ems.Cross;
using Brimeto.Ems.Units;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// A geodetic datum: its ellipsoid and how it is transformed to WGS84, by three or seven
    /// parameters, by datum grid files or by an RTCM grid file, with the EPSG codes of its frames.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public class Datum
    {
        /// <summary>
        /// A three-parameter datum: translations in metres.
        /// </summary>
        public Datum(string name, Ellipsoid ellipsoid, DatumTransformationDirections direction, double dx, double dy, double dz)
            : this(name, ellipsoid, direction, dx, dy, dz, (Radian)0.0, (Radian)0.0, (Radian)0.0, 0.0)
        {
        }

        /// <summary>
        /// A seven-parameter datum: translations in metres, rotations, and the scale in parts per
        /// million.
        /// </summary>
        public Datum(string name, Ellipsoid ellipsoid, DatumTransformationDirections direction, double dx, double dy, double dz,
            Radian rx, Radian ry, Radian rz, double scalePpm)
        {
            Name = name;
            Ellipsoid = ellipsoid;
            Direction = direction;
            TranslationX = dx;
            TranslationY = dy;
            TranslationZ = dz;
            RotationX = rx;
            RotationY = ry;
            RotationZ = rz;
            ScalePpm = scalePpm;
        }

        /// <summary>
        /// A datum transformed by grid files of latitude, longitude and height shifts.
        /// </summary>
        public Datum(string name, Ellipsoid ellipsoid, string latitudeGridFile, string longitudeGridFile, string heightGridFile)
        {
            Name = name;
            Ellipsoid = ellipsoid;
            LatitudeGridFile = latitudeGridFile;
            LongitudeGridFile = longitudeGridFile;
            HeightGridFile = heightGridFile;
        }

        /// <summary>
        /// A datum transformed by an RTCM grid file.
        /// </summary>
        public Datum(string name, Ellipsoid ellipsoid, string rtdFile)
        {
            Name = name;
            Ellipsoid = ellipsoid;
            RtdFile = rtdFile;
        }

        public string Name { get; private set; }
        public Ellipsoid Ellipsoid { get; private set; }
        public DatumTransformationDirections Direction { get; private set; }
        public double TranslationX { get; private set; }
        public double TranslationY { get; private set; }
        public double TranslationZ { get; private set; }
        public Radian RotationX { get; private set; }
        public Radian RotationY { get; private set; }
        public Radian RotationZ { get; private set; }
        public double ScalePpm { get; private set; }
        public string LatitudeGridFile { get; private set; }
        public string LongitudeGridFile { get; private set; }
        public string HeightGridFile { get; private set; }
        public string RtdFile { get; private set; }

        public int LocalGeogCSEPSG { get; set; }
        public int LocalGeocCSEPSG { get; set; }
        public int LocalDatumEPSG { get; set; }
        public int DatumTransfoEPSG { get; set; }
        public int GlobalGeogCSEPSG { get; set; }
        public int GlobalGeocCSEPSG { get; set; }
        public int GlobalDatumEPSG { get; set; }
    }
}
