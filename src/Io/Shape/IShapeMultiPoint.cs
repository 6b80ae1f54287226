using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// A record of several points and their X and Y bounds.
    /// </summary>
    [Code(Developers.Noel)]
    public interface IShapeMultiPoint
    {
        double[] X { get; }

        double[] Y { get; }

        double BoundingBoxXMin { get; set; }

        double BoundingBoxYMin { get; set; }

        double BoundingBoxXMax { get; set; }

        double BoundingBoxYMax { get; set; }
    }
}
