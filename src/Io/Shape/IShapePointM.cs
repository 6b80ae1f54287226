using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// A point with a measure.
    /// </summary>
    [Code(Developers.Noel)]
    public interface IShapePointM : IShapePoint
    {
        double M { get; set; }
    }
}
