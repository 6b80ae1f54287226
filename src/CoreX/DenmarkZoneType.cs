using Brimeto.Ems.Cross;

namespace Brimeto.Ems.CoreX
{
    /// <summary>
    /// The areas of the Danish projection.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public enum DenmarkZoneType
    {
        NONE,
        JUTLAND,
        ZEELAND,
        BORNHOLM
    }
}
