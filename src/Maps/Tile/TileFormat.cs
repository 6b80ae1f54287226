using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// The image format of the tiles.
    /// </summary>
    [Code(Developers.Moth)]
    public enum TileFormat
    {
        Png,
        Jpeg
    }
}
