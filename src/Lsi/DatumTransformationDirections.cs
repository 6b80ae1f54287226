using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Lsi
{
    /// <summary>
    /// The direction in which a datum's transformation parameters apply.
    /// </summary>
    [Code(Developers.ChangshengZhang)]
    public enum DatumTransformationDirections
    {
        LocalToWGS84,
        WGS84ToLocal
    }
}
