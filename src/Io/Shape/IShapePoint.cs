using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// A single point record.
    /// </summary>
    [Code(Developers.Noel)]
    public interface IShapePoint
    {
        double X { get; set; }

        double Y { get; set; }
    }
}
