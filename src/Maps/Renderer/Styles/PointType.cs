using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Renderer.Styles
{
    /// <summary>
    /// How a point is drawn: a stroked circle or a filled square.
    /// </summary>
    [Code(Developers.Moth)]
    public enum PointType
    {
        Circle,
        Square
    }
}
