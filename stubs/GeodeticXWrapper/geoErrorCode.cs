// Stands in for the error codes of the geodetic transformation engine's wrapper (GeodeticXWrapper).
namespace Brimeto.GeodeticXWrapper
{
    /// <summary>
    /// What a conversion of the transformation engine answers.
    /// </summary>
    public enum geoErrorCode
    {
        /// <summary>The conversion succeeded.</summary>
        geo_noErr,
        /// <summary>The engine can't convert between these kinds of coordinates for this system.</summary>
        geo_notSupported,
        /// <summary>The input is not a point the conversion can take.</summary>
        geo_badInput
    }
}
