using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Renderer.Styles
{
    /// <summary>
    /// How the inside of a polygon is drawn: with a solid colour or not at all.
    /// </summary>
    [Code(Developers.Moth)]
    public enum FillType
    {
        Solid,
        None
    }
}
