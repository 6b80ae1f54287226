using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// Several points with a measure and an elevation each, and the elevation bounds.
    /// </summary>
    [Code(Developers.Noel)]
    public interface IShapeMultiPointZ : IShapeMultiPointM
    {
        double BoundingBoxZMin { get; set; }

        double BoundingBoxZMax { get; set; }

        double[] Z { get; }
    }
}
