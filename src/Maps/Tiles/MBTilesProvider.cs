/*
 * Reads and writes MBTiles files, SQLite databases holding a name/value metadata table and a tiles
 * table of image blobs keyed by zoom, column and row. Open attaches read-only to an existing file,
 * loads the metadata into properties and derives the center and zoom range when metadata lacks
 * them; Create makes a new writable file with both tables, after which tiles are written and
 * FlushMetaData saves the properties back. Each tile read, write and delete converts the caller's
 * TileIndex into the scheme named by System before touching the table. Tile and metadata
 * operations require IsOpened, which only a successful Open or Create sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Composition;
using Brimeto.Ems.Base;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Shapes;
using Brimeto.Ems.Maps.Projections;
using SQLite.Net.Attributes;
using SQLite.Net;
using SQLite.Net.Platform.XamarinAndroid;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Maps.Tiles
{
    /// <summary>
    /// Row of the tiles table. The three key columns share the unique index tile_index, so one
    /// zoom/column/row holds at most one tile and the insert-or-replace calls overwrite an existing
    /// tile instead of adding a duplicate.
    /// </summary>
    [Code (Developers.Moth)]
    [TableAttribute ("tiles")]
    class MbTileEntity
    {
        [ColumnAttribute ("zoom_level"), IndexedAttribute (Name = "tile_index", Order = 1, Unique = true)]
        public int Zoom { get; set; }
        [ColumnAttribute ("tile_column"), IndexedAttribute (Name = "tile_index", Order = 2, Unique = true)]
        public int Column { get; set; }
        [ColumnAttribute ("tile_row"), IndexedAttribute (Name = "tile_index", Order = 3, Unique = true)]
        public int Row { get; set; }
        /// <summary>
        /// Encoded tile image bytes, returned to callers as stored.
        /// </summary>
        [ColumnAttribute ("tile_data")]
        public byte[] Data { get; set; }
    }

    [Code (Developers.Moth)]
    [Export ("MBTilesProvider", typeof (ITileProvider))]
    class MBTilesProvider : IEnumerable<MbTileEntity>, ITileProvider
    {
        /// <summary>
        /// Keys of the metadata table; Open matches them exactly and ignores any other key, and
        /// GetMetadatas writes each of them.
        /// </summary>
        private static class MetaElements
        {
            public const string Name = "name";
            public const string Type = "type";
            public const string Version = "version";
            public const string Description = "description";
            public const string Format = "format";
            public const string Bounds = "bounds";
            public const string Center = "center";
            public const string MaxZoom = "maxzoom";
            public const string MinZoom = "minzoom";
            public const string Attribution = "attribution";
            public const string System = "system";
        }
        /// <summary>
        /// Null until Open or Create succeeds; a failed Open resets it to null.
        /// </summary>
        private volatile SQLiteConnection Db;
        public EnvelopeLL BoundingBox { get; set; }
        public Coordinate Center { get; set; }
        public TileFormat Format { get; set; }
        public TileType Type { get; set; }
        public TileSystem System { get; set; }
        public int MinLevel { get; set; }
        public int MaxLevel { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string Attribution { get; set; }
        public string Path { get; private set; }
        public bool IsOpened { get; private set; }

        /// <summary>
        /// Only JPEG tiles report a back color, and that color is always Black.
        /// </summary>
        public bool HasBackColor { get { return Format == TileFormat.Jpeg; } }
        public string BackColor { get { return "Black"; } }
        /// <summary>
        /// Runs a count query against the tiles table on each call; 0 when not opened.
        /// </summary>
        public int Count { get { return IsOpened ? Db.Table<MbTileEntity> ().Count () : 0; } }
        public int TileSize { get { return 256; } }
        /// <summary>
        /// -1 marks a zoom bound not yet known, which Open replaces from metadata or from the tiles
        /// table. System stays Static when the metadata has no system entry.
        /// </summary>
        public MBTilesProvider ()
        {
            MinLevel = MaxLevel = -1;
            System = TileSystem.Static;
            IsOpened = false;
        }

        /// <summary>
        /// Returns true on success, and also when already opened, in which case path is ignored and
        /// a warning is logged. FullMutex serializes use of the one connection across threads.
        /// </summary>
        public bool Open (string path)
        {
            if (IsOpened)
            {
                Log.Logger<MBTilesProvider> (this).Warn ("Open again");
                return true;
            }
            try
            {
                Requires.NotNullOrEmpty (path, "path");
                Path = path;
                Db = new SQLiteConnection (
                    new SQLitePlatformAndroidN (),
                    Path,
                    SQLite.Net.Interop.SQLiteOpenFlags.ReadOnly |
                    SQLite.Net.Interop.SQLiteOpenFlags.FullMutex |
                    SQLite.Net.Interop.SQLiteOpenFlags.PrivateCache);
                // Each metadata row is matched by key; a value that fails to parse throws and ends
                // in the catch below, so Open returns false. Type and Format parse
                // case-insensitively, so "png" and "PNG" both work; System parses
                // case-sensitively.
                foreach (MbMetadataEntity metadata in Db.Table<MbMetadataEntity> ())
                {
                    switch (metadata.Name)
                    {
                        case MetaElements.Name:
                            Name = metadata.Value;
                            break;
                        case MetaElements.Type:
                            Type = (TileType)Enum.Parse (typeof (TileType), metadata.Value, true);
                            break;
                        case MetaElements.Version:
                            Version = metadata.Value;
                            break;
                        case MetaElements.Description:
                            Description = metadata.Value;
                            break;
                        case MetaElements.Format:
                            Format = (TileFormat)Enum.Parse (typeof (TileFormat), metadata.Value, true);
                            break;
                        case MetaElements.Bounds:
                            // Bounds are "left,bottom,right,top" in invariant culture, the order
                            // GetMetadatas writes; e.g. "-10.5,35,30,60" gives left -10.5, bottom
                            // 35, right 30, top 60.
                            string[] boundsArray = metadata.Value.Split (',');
                            BoundingBox = new EnvelopeLL (
                                double.Parse (boundsArray[0], CultureInfo.InvariantCulture),
                                double.Parse (boundsArray[1], CultureInfo.InvariantCulture),
                                double.Parse (boundsArray[2], CultureInfo.InvariantCulture),
                                double.Parse (boundsArray[3], CultureInfo.InvariantCulture));
                            break;
                        case MetaElements.Attribution:
                            Attribution = metadata.Value;
                            break;
                        case MetaElements.Center:
                            if (string.IsNullOrWhiteSpace (metadata.Value)) break;
                            // Center text is longitude first but Coordinate takes latitude first,
                            // so the parts are swapped; any further part such as a zoom is
                            // ignored. E.g. "13.4,52.5,10" gives latitude 52.5, longitude 13.4.
                            string[] centerArray = metadata.Value.Split (',');
                            Center = new Coordinate (
                                double.Parse (centerArray[1], CultureInfo.InvariantCulture),
                                double.Parse (centerArray[0], CultureInfo.InvariantCulture));
                            break;
                        case MetaElements.MinZoom:
                            MinLevel = Convert.ToInt32 (metadata.Value, CultureInfo.InvariantCulture);
                            break;
                        case MetaElements.MaxZoom:
                            MaxLevel = Convert.ToInt32 (metadata.Value, CultureInfo.InvariantCulture);
                            break;
                        case MetaElements.System:
                            System = (TileSystem)Enum.Parse (typeof (TileSystem), metadata.Value);
                            break;
                        default:
                            break;
                    }
                }
                // Fallbacks once all metadata is read: the center from the bounds, and the zoom
                // range from the lowest and highest zoom_level stored in tiles.
                if (Center == null) Center = BoundingBox.Center;
                if (MinLevel == -1) MinLevel = Db.ExecuteScalar<int> ("select min(zoom_level) from tiles");
                if (MaxLevel == -1) MaxLevel = Db.ExecuteScalar<int> ("select max(zoom_level) from tiles");
                IsOpened = true;
                return true;

            }
            catch (Exception ex)
            {
                // Any failure is logged, the connection is closed and IsOpened stays false;
                // properties already set from metadata keep their values.
                Log.Logger<MBTilesProvider> (this).ErrorException ("Failed to open mbtiles " + Path, ex);
                Db?.Dispose ();
                Db = null;
                return false;
            }
        }

        /// <summary>
        /// Produces one entry per MetaElements key, lazily, in the text forms Open parses back:
        /// lower-case type and format, bounds as left,bottom,right,top and center as
        /// longitude,latitude, all in invariant culture.
        /// </summary>
        private IEnumerable<MbMetadataEntity> GetMetadatas ()
        {
            yield return new MbMetadataEntity (MetaElements.Name, Name);
            yield return new MbMetadataEntity (MetaElements.Type, Type.ToString ().ToLower ());
            yield return new MbMetadataEntity (MetaElements.Description, Description);
            yield return new MbMetadataEntity (MetaElements.Version, Version);
            yield return new MbMetadataEntity (MetaElements.Format, Format.ToString ().ToLower ());
            yield return new MbMetadataEntity (MetaElements.Bounds, string.Format (CultureInfo.InvariantCulture,
                "{0},{1},{2},{3}", BoundingBox.Left, BoundingBox.Bottom, BoundingBox.Right, BoundingBox.Top));
            yield return new MbMetadataEntity (MetaElements.Attribution, Attribution);
            yield return new MbMetadataEntity (MetaElements.Center, string.Format (CultureInfo.InvariantCulture,
                "{0},{1}", Center.Longitude, Center.Latitude));
            yield return new MbMetadataEntity (MetaElements.MinZoom, MinLevel.ToString (CultureInfo.InvariantCulture));
            yield return new MbMetadataEntity (MetaElements.MaxZoom, MaxLevel.ToString (CultureInfo.InvariantCulture));
            yield return new MbMetadataEntity (MetaElements.System, System.ToString ());
        }

        /// <summary>
        /// Throws if already opened, unlike Open. The file is created if missing and opened
        /// read-write, and CreateTable makes both tables together with the unique tile index; on
        /// failure it logs and returns false with IsOpened still false.
        /// </summary>
        public bool Create (string path)
        {
            Requires.ValidState (!IsOpened, "The file is already opened, could not create new one");
            Requires.NotNullOrEmpty (path, "path");
            Path = path;
            try
            {
                Db = new SQLiteConnection (
                    new SQLitePlatformAndroidN (),
                    Path,
                    SQLite.Net.Interop.SQLiteOpenFlags.ReadWrite |
                    SQLite.Net.Interop.SQLiteOpenFlags.Create);

                Db.CreateTable<MbMetadataEntity> ();
                Db.CreateTable<MbTileEntity> ();
                IsOpened = true;
                return true;

            }
            catch (Exception ex)
            {
                Log.Logger<MBTilesProvider> (this).ErrorException ("Failed to open mbtiles " + Path, ex);
                return false;
            }
        }

        /// <summary>
        /// Writes the current property values into the metadata table; on a created file it is
        /// called once the properties have been set.
        /// </summary>
        public void FlushMetaData ()
        {
            Requires.ValidState (IsOpened, "The file should be open firstly.");
            Db.InsertOrReplaceAll (GetMetadatas (), typeof (MbMetadataEntity));
        }

        /// <summary>
        /// Both helpers turn a geographic or Web Mercator position into the tile covering it at
        /// that zoom through WebMercator, then look it up with GetTile.
        /// </summary>
        public byte[] GetTileLatLng (double latitude, double longitude, int zoom)
        {
            TileIndex index = WebMercator.LatLonToTile (new Coordinate (latitude, longitude), zoom);
            return GetTile (index);
        }
        public byte[] GetTileMeters (double x, double y, int zoom)
        {
            TileIndex index = WebMercator.MetersToTile (new PointD (x, y), zoom);
            return GetTile (index);
        }
        public byte[] GetTile (TileIndex index)
        {
            Requires.ValidState (IsOpened, "The file should be open firstly.");
            // Converted into the scheme named by System so X, Y and Level match the stored
            // tile_column, tile_row and zoom_level.
            TileIndex address = index.To (System);
            MbTileEntity te = Db.Find<MbTileEntity> (t => t.Column == address.X && t.Row == address.Y && t.Zoom == address.Level);
            // A missing tile yields null rather than an exception.
            if (te != null) return te.Data;
            return null;
        }
        public void SetTile (TileIndex index, byte[] data)
        {
            Requires.ValidState (IsOpened, "The file should be open firstly.");
            Requires.NotNull (data, "data");
            TileIndex address = index.To (System);
            Db.InsertOrReplace (new MbTileEntity { Column = address.X, Row = address.Y, Zoom = address.Level, Data = data });
        }
        /// <summary>
        /// indexes[i] pairs with datas[i]; differing counts are rejected before any row is built,
        /// and all rows then go to the table in one InsertOrReplaceAll call.
        /// </summary>
        public void SetTiles (List<TileIndex> indexes, List<byte[]> datas)
        {
            Requires.ValidState (IsOpened, "The file should be open firstly.");
            Requires.NotNull (indexes, "indexes");
            Requires.NotNull (datas, "datas");
            Requires.Argument (indexes.Count == datas.Count, "indexes/datas", "indexes and datas should have the same length");
            List<MbTileEntity> teList = new List<MbTileEntity> ();
            for (int i = 0; i < indexes.Count; i++)
            {
                TileIndex address = indexes[i].To (System);
                teList.Add (new MbTileEntity { Column = address.X, Row = address.Y, Zoom = address.Level, Data = datas[i] });
            }
            Db.InsertOrReplaceAll (teList);
        }

        public void Dispose ()
        {
            // Db is null when the provider was never opened.
            Db?.Dispose ();
            IsOpened = false;
        }

        /// <summary>
        /// Enumerates every row of the tiles table through the open connection; when not opened it
        /// returns null instead of an enumerator.
        /// </summary>
        public IEnumerator<MbTileEntity> GetEnumerator ()
        {
            return IsOpened ? Db.Table<MbTileEntity> ().GetEnumerator () : null;
        }

        IEnumerator IEnumerable.GetEnumerator ()
        {
            return GetEnumerator ();
        }

        #region ITileCache<byte[]> 成员

        /// <summary>
        /// 3857 is the EPSG code for Web Mercator, the projection of the WebMercator helpers used
        /// by the lookups.
        /// </summary>
        public int Srid { get { return 3857; } }

        /// <summary>
        /// Add and Find delegate to SetTile and GetTile, so they carry the same open-state checks
        /// and index conversion.
        /// </summary>
        public void Add (TileIndex index, byte[] tile)
        {
            SetTile (index, tile);
        }

        public void Remove (TileIndex index)
        {
            Requires.ValidState (IsOpened, "The file should be open firstly.");
            // Looked up first so a missing tile is a no-op; the delete then targets the same
            // converted index.
            TileIndex address = index.To (System);
            MbTileEntity te = Db.Find<MbTileEntity> (t => t.Column == address.X && t.Row == address.Y && t.Zoom == address.Level);
            // The tiles table has no primary key, so the row is deleted by its tile index.
            if (te != null) Db.Execute ("delete from tiles where zoom_level = ? and tile_column = ? and tile_row = ?", address.Level, address.X, address.Y);
        }

        public byte[] Find (TileIndex index)
        {
            return GetTile (index);
        }

        #endregion
    }
}
