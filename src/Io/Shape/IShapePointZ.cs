using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// A point with a measure and an elevation.
    /// </summary>
    [Code(Developers.Noel)]
    public interface IShapePointZ : IShapePointM
    {
        double Z { get; set; }
    }
}
