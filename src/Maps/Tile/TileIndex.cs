using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// The address of one tile: its column, row and zoom level, in the tile system its row is
    /// counted in.
    /// </summary>
    [Code(Developers.Moth)]
    public struct TileIndex
    {
        public int X { get; private set; }
        public int Y { get; private set; }
        public int Level { get; private set; }
        public TileSystem System { get; private set; }

        public TileIndex(int x, int y, int level, TileSystem system)
            : this()
        {
            X = x;
            Y = y;
            Level = level;
            System = system;
        }

        /// <summary>
        /// The same tile in the given system. Between Google and Tms the row is flipped
        /// (2^level - 1 - y); to or from Static the index is kept as given.
        /// </summary>
        public TileIndex To(TileSystem system)
        {
            bool flip = (System == TileSystem.Google && system == TileSystem.Tms) ||
                (System == TileSystem.Tms && system == TileSystem.Google);
            return new TileIndex(X, flip ? (1 << Level) - 1 - Y : Y, Level, system);
        }
    }
}
