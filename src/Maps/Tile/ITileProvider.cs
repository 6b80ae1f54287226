using System;
using System.Collections.Generic;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Tile
{
    /// <summary>
    /// A tile set kept in a file: its description, and its tiles by index, by latitude and
    /// longitude, or by Web Mercator meters.
    /// </summary>
    [Code(Developers.Moth)]
    public interface ITileProvider : ITileCache<byte[]>, IDisposable
    {
        EnvelopeLL BoundingBox { get; set; }
        Coordinate Center { get; set; }
        TileFormat Format { get; set; }
        TileType Type { get; set; }

        /// <summary>
        /// The tile system the rows are stored in; an index is converted into it on every call.
        /// </summary>
        TileSystem System { get; set; }
        int MinLevel { get; set; }
        int MaxLevel { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string Version { get; set; }
        string Attribution { get; set; }
        string Path { get; }
        bool IsOpened { get; }
        bool HasBackColor { get; }
        string BackColor { get; }

        /// <summary>
        /// The number of stored tiles.
        /// </summary>
        int Count { get; }
        int TileSize { get; }

        /// <summary>
        /// Opens an existing file for reading; false when it can't be read.
        /// </summary>
        bool Open(string path);

        /// <summary>
        /// Creates a new file to write to; false when it can't be made.
        /// </summary>
        bool Create(string path);

        /// <summary>
        /// Writes the description into the file.
        /// </summary>
        void FlushMetaData();

        byte[] GetTileLatLng(double latitude, double longitude, int zoom);
        byte[] GetTileMeters(double x, double y, int zoom);
        byte[] GetTile(TileIndex index);
        void SetTile(TileIndex index, byte[] data);

        /// <summary>
        /// Stores datas[i] at indexes[i], replacing any tile already there.
        /// </summary>
        void SetTiles(List<TileIndex> indexes, List<byte[]> datas);
    }
}
