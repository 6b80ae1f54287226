/*
 * Tests two geodetic-data clients against a GeoServer started for each test instance:
 * GeoDataWebServiceHelper, which lists files, caches the list and downloads by list entry, and
 * GeoDataWebServiceHelperV2, which works by file name through a server-issued token. The
 * constructor builds served, cache and geo folders under a unique temp root and puts a 100000-byte
 * random file and a short text file in served. The server's address reaches the clients only
 * through the GEOSERVICE_URL environment variable, which Start sets. Tests read the server's
 * TokensIssued count to see how often the second client asks for a token, and some restart, stop
 * or starve the server to reach expiry and failure paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Brimeto.Ems.Bsl.Util;
using Brimeto.Ems.Cross;
using GeoService;
using Xunit;

namespace Brimeto.Ems.Tests
{
    // Runs both clients against the stand-in service on a free loopback port, pointed at it by
    // GEOSERVICE_URL, serving a temp folder of two files.
    public class GeoDataWebServiceTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own tree, so tests never see one
        /// another's files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "geo-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// served is the folder the server exposes, cache is where the first client keeps its list,
        /// and geo is where downloads are written.
        /// </summary>
        private readonly string served, cache, geo;
        /// <summary>
        /// Filled from a fixed seed, so every run serves the same bytes; downloads are compared
        /// with it byte for byte.
        /// </summary>
        private readonly byte[] big = new byte[100000];
        /// <summary>
        /// Not readonly, because the token-expiry test replaces it with a server that has a shorter
        /// token lifetime.
        /// </summary>
        private GeoServer server;

        public GeoDataWebServiceTests()
        {
            served = Directory.CreateDirectory(Path.Combine(root, "served")).FullName;
            cache = Directory.CreateDirectory(Path.Combine(root, "cache")).FullName;
            geo = Directory.CreateDirectory(Path.Combine(root, "geo")).FullName;
            new Random(7).NextBytes(big);
            File.WriteAllBytes(Path.Combine(served, "a.ggf"), big);
            File.WriteAllText(Path.Combine(served, "b.ggf"), "geoid b");
            // A token lives an hour here, so only the expiry test ever sees a token run out.
            server = Start(3600);
        }

        public void Dispose()
        {
            // The server is stopped before the root is deleted, because it serves files out of
            // that tree.
            server.Dispose();
            // Clearing the variable keeps this instance's dead address from outliving it.
            Environment.SetEnvironmentVariable("GEOSERVICE_URL", null);
            Directory.Delete(root, true);
        }

        private GeoServer Start(int tokenSeconds)
        {
            // Binding to port 0 makes the OS pick a free loopback port; the listener is stopped so
            // GeoServer can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var started = new GeoServer(served, port, tokenSeconds);
            // Set after the server exists, so each helper constructed afterwards picks up this
            // address.
            Environment.SetEnvironmentVariable("GEOSERVICE_URL", started.BaseAddress);
            return started;
        }

        /// <summary>
        /// Records each progress report in order and then runs Then, so a test can act at the
        /// moment a report arrives, such as cancelling.
        /// </summary>
        private class Reporter : IProgress<DownloadProgress>
        {
            public readonly List<DownloadProgress> Reports = new List<DownloadProgress>();
            public Action Then = () => { };

            public void Report(DownloadProgress value)
            {
                Reports.Add(value);
                Then();
            }
        }

        [Fact]
        public void FirstClient_RefreshesCachesAndReadsBackTheList()
        {
            var helper = new GeoDataWebServiceHelper(cache, geo);
            // With an empty cache folder there is no list until a refresh.
            Assert.Null(helper.ListGeodeticDatas);

            var list = helper.RefreshGeoDataList();

            Assert.Equal(new[] { "a.ggf", "b.ggf" }, list.Select(i => i.file_name));
            Assert.Equal(100000, list[0].file_size);
            // A second helper on the same cache folder is never refreshed, so matching md5s show
            // the list was written to disk, not only held in memory.
            var cached = new GeoDataWebServiceHelper(cache, geo).ListGeodeticDatas;
            Assert.Equal(list.Select(i => i.md5), cached.Select(i => i.md5));
        }

        [Fact]
        public void FirstClient_DownloadKeepsAGoodFileAndRejectsAnMd5Mismatch()
        {
            var helper = new GeoDataWebServiceHelper(cache, geo);
            var list = helper.RefreshGeoDataList();
            // b.ggf changes after listing, so its listed md5 no longer matches the bytes the
            // server now sends.
            File.WriteAllText(Path.Combine(served, "b.ggf"), "changed after listing");

            Assert.True(helper.DownloadGeodeticData(list[0]));
            Assert.Equal(big, File.ReadAllBytes(Path.Combine(geo, "a.ggf")));
            Assert.False(helper.DownloadGeodeticData(list[1]));
            // The rejected b.ggf leaves nothing behind; only the good a.ggf remains in geo.
            Assert.Equal(new[] { Path.Combine(geo, "a.ggf") }, Directory.GetFiles(geo));
        }

        [Fact]
        public void SecondClient_ListsGeoidsInfoAndSizesWithOneToken()
        {
            var helper = new GeoDataWebServiceHelperV2(geo);

            var geoids = helper.ListGeodeticDatas();
            var info = helper.GetGeoDataInfo(geoids[1].GeoidSystemId);

            // Geoid names are the served file names without their .ggf extension.
            Assert.Equal(new[] { "a", "b" }, geoids.Select(g => g.GeoidName));
            Assert.Equal("b.ggf", info.GeoidFileName);
            Assert.Equal(100000, helper.GetGeoDataFileSize("a.ggf"));
            // An unknown file gives -1, not an exception.
            Assert.Equal(-1, helper.GetGeoDataFileSize("none.ggf"));
            // All four calls above shared a single token.
            Assert.Equal(1, server.TokensIssued);
        }

        [Fact]
        public void SecondClient_DownloadSavesTheFileWithProgressRisingToTheTotal()
        {
            var reporter = new Reporter();

            Assert.True(new GeoDataWebServiceHelperV2(geo).DownloadGeodeticData("a.ggf", big.Length, CancellationToken.None, reporter));

            Assert.Equal(big, File.ReadAllBytes(Path.Combine(geo, "a.ggf")));
            var received = reporter.Reports.Select(r => r.BytesReceived).ToList();
            Assert.Equal(0, received[0]);
            // Ordering and removing duplicates gives back the same list only if the values rise
            // strictly; for example, 0, 0, 100000 would shrink to 0, 100000 and fail.
            Assert.Equal(received.OrderBy(r => r).Distinct(), received);
            Assert.Equal(big.Length, received.Last());
            Assert.All(reporter.Reports, r => Assert.Equal(big.Length, r.TotalBytes));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SecondClient_CancelledDownloadLeavesNoFileButKeepsAnEarlierCopy(bool earlier)
        {
            var cts = new CancellationTokenSource();
            // Cancelling inside the first report stops the download after it has started.
            var reporter = new Reporter { Then = () => cts.Cancel() };
            if (earlier)
            {
                File.WriteAllText(Path.Combine(geo, "a.ggf"), "earlier copy");
            }

            Assert.False(new GeoDataWebServiceHelperV2(geo).DownloadGeodeticData("a.ggf", big.Length, cts.Token, reporter));

            // A cancelled download leaves geo empty when there was no earlier copy, and leaves the
            // earlier copy in place, unchanged, when there was.
            Assert.Equal(earlier ? new[] { Path.Combine(geo, "a.ggf") } : new string[0], Directory.GetFiles(geo));
            if (earlier)
            {
                Assert.Equal("earlier copy", File.ReadAllText(Path.Combine(geo, "a.ggf")));
            }
        }

        [Theory]
        [InlineData(" ", false)]
        [InlineData("a.ggf", true)]
        public void SecondClient_BlankNameOrMissingFolderFailsAtOnce(string name, bool missingFolder)
        {
            // The "none" folder under root is never created.
            var helper = new GeoDataWebServiceHelperV2(missingFolder ? Path.Combine(root, "none") : geo);

            Assert.False(helper.DownloadGeodeticData(name, big.Length, CancellationToken.None));
            // No token was issued, so both checks happen before any request is made.
            Assert.Equal(0, server.TokensIssued);
        }

        [Fact]
        public void SecondClient_FetchesTheTokenAgainAfterItExpires()
        {
            server.Dispose();
            // The new server listens on another port; Start updates GEOSERVICE_URL before the
            // helper is built, so the helper uses the new address.
            server = Start(2);
            var helper = new GeoDataWebServiceHelperV2(geo);
            Assert.Equal(2, helper.ListGeodeticDatas().Count);

            // 2.5 seconds outlasts the 2-second token lifetime.
            Thread.Sleep(2500);

            Assert.Equal(2, helper.ListGeodeticDatas().Count);
            // The second listing had to fetch a fresh token.
            Assert.Equal(2, server.TokensIssued);
        }

        // Refused: the service has stopped. Failed: it answers errors, its folder being gone.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RefusedOrFailedRequestsGiveEachMethodsFailureValue(bool refused)
        {
            var first = new GeoDataWebServiceHelper(cache, geo);
            // Listed while the server still answers, so the download below has a real entry to ask
            // for.
            var info = first.RefreshGeoDataList()[0];
            var second = new GeoDataWebServiceHelperV2(geo);
            // This earlier copy checks that a failed download leaves an existing file untouched.
            File.WriteAllText(Path.Combine(geo, "a.ggf"), "earlier copy");
            if (refused)
            {
                server.Dispose();
            }
            else
            {
                Directory.Delete(served, true);
            }

            // Each method has its own failure value: null, false, an empty list, null, -1 and
            // false, in that order.
            Assert.Null(first.RefreshGeoDataList());
            Assert.False(first.DownloadGeodeticData(info));
            Assert.Empty(second.ListGeodeticDatas());
            Assert.Null(second.GetGeoDataInfo(1));
            Assert.Equal(-1, second.GetGeoDataFileSize("a.ggf"));
            Assert.False(second.DownloadGeodeticData("a.ggf", big.Length, CancellationToken.None));
            Assert.Equal(new[] { Path.Combine(geo, "a.ggf") }, Directory.GetFiles(geo));
            Assert.Equal("earlier copy", File.ReadAllText(Path.Combine(geo, "a.ggf")));
        }
    }
}
