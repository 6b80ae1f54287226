using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// How a datum is transformed to WGS84.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public enum DatumTransformationTypes
    {
        None,
        ThreeParameter,
        SevenParameter,
        Grid,
        RTDGrid
    }
}
