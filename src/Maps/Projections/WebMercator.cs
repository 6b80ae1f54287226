using System;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Projections
{
    /// <summary>
    /// The spherical (Web) Mercator tile grid, EPSG:3857: finds the tile holding a position.
    /// The indexes it gives are in the Google system, rows counted from the top.
    /// </summary>
    [Code(Developers.Moth)]
    public static class WebMercator
    {
        /// <summary>
        /// Half the length of the equator in meters on the sphere of radius 6378137.
        /// </summary>
        private const double OriginShift = Math.PI * 6378137;

        /// <summary>
        /// The tile holding a latitude and longitude at a zoom level.
        /// </summary>
        public static TileIndex LatLonToTile(Coordinate coordinate, int zoom)
        {
            Requires.NotNull(coordinate, "coordinate");
            double latitude = coordinate.Latitude * Math.PI / 180;
            double x = (coordinate.Longitude + 180) / 360;
            double y = (1 - Math.Log(Math.Tan(latitude) + 1 / Math.Cos(latitude)) / Math.PI) / 2;
            return ToTile(x, y, zoom);
        }

        /// <summary>
        /// The tile holding a point given in Web Mercator meters at a zoom level.
        /// </summary>
        public static TileIndex MetersToTile(PointD point, int zoom)
        {
            return ToTile((point.X + OriginShift) / (2 * OriginShift), (OriginShift - point.Y) / (2 * OriginShift), zoom);
        }

        /// <summary>
        /// x and y are fractions of the world's width and height from the top left; a position on
        /// the right or bottom edge falls in the last tile.
        /// </summary>
        private static TileIndex ToTile(double x, double y, int zoom)
        {
            int n = 1 << zoom;
            return new TileIndex(
                Math.Max(0, Math.Min(n - 1, (int)Math.Floor(x * n))),
                Math.Max(0, Math.Min(n - 1, (int)Math.Floor(y * n))),
                zoom,
                TileSystem.Google);
        }
    }
}
