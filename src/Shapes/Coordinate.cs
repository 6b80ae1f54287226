using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Shapes
{
    /// <summary>
    /// A geographic position: latitude and longitude in degrees.
    /// </summary>
    [Code(Developers.Moth)]
    public class Coordinate
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public Coordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }
}
