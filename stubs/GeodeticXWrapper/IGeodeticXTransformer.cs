// Stands in for the geodetic transformation engine's wrapper (GeodeticXWrapper): the interface of a
// transformer built for one coordinate system.
using System;
using Brimeto.Ems.Lsi;

namespace Brimeto.GeodeticXWrapper
{
    /// <summary>
    /// Converts coordinates of one coordinate system between kinds of CoordinateTypes. Angles are
    /// in radians, lengths in metres. Disposing it releases the engine.
    /// </summary>
    public interface IGeodeticXTransformer : IDisposable
    {
        geoErrorCode Transform(CoordinateTypes fromType, double fromX, double fromY, double fromZ,
            CoordinateTypes toType, out double toX, out double toY, out double toZ);

        /// <summary>
        /// Converts a coordinate at a time; the time passes through to toTime.
        /// </summary>
        geoErrorCode Transform(CoordinateTypes fromType, ref double fromTime, double fromX, double fromY, double fromZ,
            CoordinateTypes toType, ref double toTime, ref double toX, ref double toY, ref double toZ);

        /// <summary>
        /// The combined scale factor at a point: the grid's point scale times the elevation factor.
        /// </summary>
        geoErrorCode CombinedFactor(CoordinateTypes fromType, double x, double y, double z, out double combinedScaleFactor);
    }
}
