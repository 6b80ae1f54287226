using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// Whether a tile set is drawn over a map or is the map itself.
    /// </summary>
    [Code(Developers.Moth)]
    public enum TileType
    {
        Overlay,
        BaseLayer
    }
}
