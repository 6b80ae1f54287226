using Brimeto.Ems.Cross;

namespace Brimeto.Ems.CoreX
{
    /// <summary>
    /// The kinds of datum transformation a coordinate system record holds.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public enum DatumType
    {
        NONE,
        THREE_PARAMETER,
        SEVEN_PARAMETER,
        GRID,
        RTCM_GRID
    }
}
