using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// A store of tiles of type T, addressed by tile index.
    /// </summary>
    [Code(Developers.Moth)]
    public interface ITileCache<T>
    {
        /// <summary>
        /// The spatial reference id of the tile grid.
        /// </summary>
        int Srid { get; }

        void Add(TileIndex index, T tile);

        /// <summary>
        /// Removes the tile at the index, if there is one.
        /// </summary>
        void Remove(TileIndex index);

        /// <summary>
        /// The tile at the index, or null where there is none.
        /// </summary>
        T Find(TileIndex index);
    }
}
