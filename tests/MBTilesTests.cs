/*
 * Tests MBTilesProvider, taken by contract name from a MEF container over its assembly, against
 * SQLite files in a temp folder created for each test instance. Most tests write through one
 * provider, dispose it and read back through a fresh one. Scalar reaches the file directly through
 * Microsoft.Data.Sqlite, either to count rows or to build a file by hand. The tests cover metadata
 * and tile round trips, how tile rows are converted between tile systems, how Open derives the
 * center and zoom range when metadata lacks them, failure on missing or non-database files, and
 * the exceptions raised by calls made in the wrong state.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Composition.Hosting;
using System.IO;
using System.Linq;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Maps.Tiles;
using Brimeto.Ems.Shapes;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Brimeto.Ems.Tests
{
    public class MBTilesTests : IDisposable
    {
        /// <summary>
        /// Built once and shared by every test in the class.
        /// </summary>
        private static readonly CompositionHost Container =
            new ContainerConfiguration().WithAssembly(typeof(MBTilesProvider).Assembly).CreateContainer();
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "mbtiles-" + Guid.NewGuid().ToString("N"));
        private readonly string _file;

        public MBTilesTests()
        {
            Directory.CreateDirectory(_folder);
            // Only the path is set here; Create, or Scalar's first connection, makes the file.
            _file = Path.Combine(_folder, "t.mbtiles");
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static ITileProvider Provider()
        {
            // Looks up the export by the contract name "MBTilesProvider".
            return Container.GetExport<ITileProvider>("MBTilesProvider");
        }

        /// <summary>
        /// Builds a tile index in the Google scheme, the one most of these tests use.
        /// </summary>
        private static TileIndex G(int x, int y, int level)
        {
            return new TileIndex(x, y, level, TileSystem.Google);
        }

        private object Scalar(string sql)
        {
            // Pooling=False lets the connection really close at the end of the using, so the file
            // is not held open when Dispose deletes the folder. The default open mode also creates
            // a missing file, which the hand-built file test relies on.
            using (SqliteConnection db = new SqliteConnection("Data Source=" + _file + ";Pooling=False"))
            {
                db.Open();
                SqliteCommand command = db.CreateCommand();
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void StoreWritesMetadataAndTilesAndReadsThemBack()
        {
            // One-byte tiles, so Data[0] tells which tile was stored.
            byte[] a = { 1 }, b = { 2 }, c = { 3 }, d = { 4 };
            using (ITileProvider p = Provider())
            {
                Assert.True(p.Create(_file));
                p.Name = "field";
                p.Type = TileType.BaseLayer;
                p.Format = TileFormat.Jpeg;
                p.BoundingBox = new EnvelopeLL(-10.5, -20, 30, 40.25);
                p.Center = new Coordinate(45.2, 10.5);
                p.MinLevel = 1;
                p.MaxLevel = 2;
                p.Version = "1.1";
                p.Attribution = "survey";
                p.Description = "first";
                // Flushing twice, with Description changed in between, shows that the second flush
                // overwrites rows rather than adding to them.
                p.FlushMetaData();
                p.Description = "second";
                p.FlushMetaData();
                // Trace: (3,1,2) gets a and then b from SetTiles, (1,1,1) is added and then
                // removed, and removing (1,0,1), which was never stored, raises nothing. That
                // leaves 3 tiles: (3,1,2)=b, (0,3,2)=c and (0,0,0)=d.
                p.SetTile(G(3, 1, 2), a);
                p.Add(G(1, 1, 1), d);
                p.SetTiles(new List<TileIndex> { G(3, 1, 2), G(0, 3, 2), G(0, 0, 0) }, new List<byte[]> { b, c, d });
                p.Remove(G(1, 1, 1));
                p.Remove(G(1, 0, 1));
            }
            // Eleven rows after two flushes, not twice as many.
            Assert.Equal(11L, Scalar("select count(*) from metadata"));

            using (ITileProvider p = Provider())
            {
                Assert.True(p.Open(_file));
                Assert.Equal("field", p.Name);
                Assert.Equal(TileType.BaseLayer, p.Type);
                Assert.Equal(TileFormat.Jpeg, p.Format);
                Assert.True(p.HasBackColor);
                Assert.Equal(new[] { -10.5, -20, 30, 40.25 }, new[] { p.BoundingBox.Left, p.BoundingBox.Bottom, p.BoundingBox.Right, p.BoundingBox.Top });
                Assert.Equal(45.2, p.Center.Latitude);
                Assert.Equal(10.5, p.Center.Longitude);
                Assert.Equal(1, p.MinLevel);
                Assert.Equal(2, p.MaxLevel);
                Assert.Equal("1.1", p.Version);
                Assert.Equal("survey", p.Attribution);
                Assert.Equal("second", p.Description);
                // System was never set before this file was written, and it reads back as Static.
                Assert.Equal(TileSystem.Static, p.System);

                Assert.Equal(b, p.GetTile(G(3, 1, 2)));
                // At zoom 2 the grid is 4 by 4: longitude 90 gives x = (90+180)/360*4 = 3, and
                // latitude 45 gives mercator y of about 1.44, so tile (3,1), which holds b.
                Assert.Equal(b, p.GetTileLatLng(45, 90, 2));
                // Meters -15e6 map to about 0.50 across and 3.50 down the ±20037508 m extent at
                // zoom 2, so tile (0,3), which holds c.
                Assert.Equal(c, p.GetTileMeters(-15e6, -15e6, 2));
                Assert.Equal(d, p.Find(G(0, 0, 0)));
                Assert.Null(p.GetTile(G(1, 1, 1)));
                // Latitude -45 and longitude -90 give tile (1,2), which was never stored.
                Assert.Null(p.GetTileLatLng(-45, -90, 2));
                Assert.Equal(3, p.Count);
                // Enumerating the provider yields the stored rows; with a Static file, row 1 is
                // stored as given.
                Assert.Equal(new[] { "0/0/0:4", "2/0/3:3", "2/3/1:2" },
                    ((IEnumerable<MbTileEntity>)p).Select(t => t.Zoom + "/" + t.Column + "/" + t.Row + ":" + t.Data[0]).OrderBy(s => s));
            }
        }

        /// <summary>
        /// At level 3 there are 8 rows, so flipping row 2 between Tms and Google gives 8-1-2 = 5.
        /// Same-system writes, and any write where either side is Static, keep row 2.
        /// </summary>
        [Theory]
        [InlineData(TileSystem.Tms, TileSystem.Google, 5)]
        [InlineData(TileSystem.Google, TileSystem.Tms, 5)]
        [InlineData(TileSystem.Tms, TileSystem.Tms, 2)]
        [InlineData(TileSystem.Tms, TileSystem.Static, 2)]
        [InlineData(TileSystem.Static, TileSystem.Google, 2)]
        public void RowsAreStoredInTheFilesTileSystem(TileSystem file, TileSystem given, int storedRow)
        {
            byte[] data = { 9 };
            using (ITileProvider p = Provider())
            {
                Assert.True(p.Create(_file));
                p.System = file;
                p.SetTile(new TileIndex(1, 2, 3, given), data);
                Assert.Equal(storedRow, ((IEnumerable<MbTileEntity>)p).Single().Row);
                Assert.Equal(data, p.GetTile(new TileIndex(1, 2, 3, given)));
                // The same tile can also be reached by its stored row, given in the file's own
                // system.
                Assert.Equal(data, p.GetTile(new TileIndex(1, storedRow, 3, file)));
            }
        }

        [Fact]
        public void OpenTakesCenterFromBoundsAndZoomRangeFromTiles()
        {
            // A hand-made file with no zoom metadata and a blank center. Bounds are read as
            // left,bottom,right,top, so the expected center is latitude (20+60)/2 = 40 and
            // longitude (10+30)/2 = 20, and the zoom range comes from the tiles' levels 3 and 5.
            Scalar("create table metadata (name text, value text); create table tiles (zoom_level integer, tile_column integer, " +
                "tile_row integer, tile_data blob); insert into metadata values ('bounds', '10,20,30,60'), ('center', ' '); " +
                "insert into tiles values (5, 0, 0, x'01'), (3, 1, 1, x'02');");
            using (ITileProvider p = Provider())
            {
                Assert.True(p.Open(_file));
                Assert.Equal(40, p.Center.Latitude);
                Assert.Equal(20, p.Center.Longitude);
                Assert.Equal(3, p.MinLevel);
                Assert.Equal(5, p.MaxLevel);
            }
        }

        [Fact]
        public void OpenFailsOnMissingOrBrokenFileAndKeepsTheFirstFile()
        {
            ITileProvider p = Provider();
            Assert.False(p.Open(_file));
            // A failed Open of a missing path does not create the file.
            Assert.False(File.Exists(_file));
            File.WriteAllText(_file, "not a database at all, just some text that fills the header");
            // Plain text is not a SQLite database, so Open fails and the provider stays closed.
            Assert.False(p.Open(_file));
            Assert.False(p.IsOpened);

            string good = Path.Combine(_folder, "good.mbtiles");
            using (ITileProvider w = Provider())
            {
                w.Create(good);
                w.BoundingBox = new EnvelopeLL(0, 0, 1, 1);
                w.Center = new Coordinate(0.5, 0.5);
                w.FlushMetaData();
            }
            using (p)
            {
                Assert.True(p.Open(good));
                // Opening the broken file fails, and Path still names the good file.
                Assert.True(p.Open(_file));
                Assert.Equal(good, p.Path);
            }
        }

        [Fact]
        public void RefusesCallsItCannotServe()
        {
            ITileProvider closed = Provider();
            // A provider that was never opened refuses reads, writes and metadata flushes with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => closed.GetTile(G(0, 0, 0)));
            Assert.Throws<InvalidOperationException>(() => closed.SetTile(G(0, 0, 0), new byte[1]));
            Assert.Throws<InvalidOperationException>(() => closed.FlushMetaData());
            closed.Dispose();

            using (ITileProvider p = Provider())
            {
                p.Create(_file);
                p.BoundingBox = new EnvelopeLL(0, 0, 1, 1);
                p.Center = new Coordinate(0.5, 0.5);
                p.FlushMetaData();
                // One index with no data is a count mismatch, so ArgumentException is thrown.
                Assert.Throws<ArgumentException>(() => p.SetTiles(new List<TileIndex> { G(0, 0, 0) }, new List<byte[]>()));
                // Create is refused while a file is already open.
                Assert.Throws<InvalidOperationException>(() => p.Create(_file));
            }
            using (ITileProvider p = Provider())
            {
                Assert.True(p.Open(_file));
                // On a provider reached by Open, these writes fail inside SQLite with
                // SqliteException rather than in the provider's own checks, and no tile is stored.
                Assert.Throws<SqliteException>(() => p.SetTile(G(0, 0, 0), new byte[1]));
                Assert.Throws<SqliteException>(() => p.FlushMetaData());
                Assert.Equal(0, p.Count);
            }
        }
    }
}
