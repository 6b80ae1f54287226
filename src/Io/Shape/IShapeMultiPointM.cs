using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// Several points with a measure each, and the measure bounds.
    /// </summary>
    [Code(Developers.Noel)]
    public interface IShapeMultiPointM : IShapeMultiPoint
    {
        double BoundingBoxMMin { get; set; }

        double BoundingBoxMMax { get; set; }

        double[] M { get; }
    }
}
