using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Io.Shape
{
    /// <summary>
    /// A record with no geometry.
    /// </summary>
    [Code(Developers.Noel)]
    public interface IShapeNull
    {
    }
}
