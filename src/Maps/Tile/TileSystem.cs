using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// How the rows of a tile grid are counted.
    /// </summary>
    [Code(Developers.Moth)]
    public enum TileSystem
    {
        /// <summary>
        /// No known row order: an index is kept as given.
        /// </summary>
        Static,
        /// <summary>
        /// Rows counted from the top (north), as Google and OpenStreetMap do.
        /// </summary>
        Google,
        /// <summary>
        /// Rows counted from the bottom (south), as TMS and the MBTiles files do.
        /// </summary>
        Tms
    }
}
