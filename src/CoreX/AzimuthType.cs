using Brimeto.Ems.Cross;

namespace Brimeto.Ems.CoreX
{
    /// <summary>
    /// Where the azimuth of an oblique Mercator zone is given.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public enum AzimuthType
    {
        PROJECTION_CENTRE,
        EQUATOR,
        TWO_POINTS
    }
}
