using Brimeto.Ems.Cross;

namespace Brimeto.Ems.CoreX
{
    /// <summary>
    /// Where the grid origin of an oblique Mercator zone lies.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public enum OriginType
    {
        PROJECTION_CENTRE,
        EQUATOR
    }
}
