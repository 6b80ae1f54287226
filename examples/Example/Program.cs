/*
 * Runs the library once, top to bottom, the way a host would. It first sets the telephony, Wi-Fi
 * and Bluetooth state the device reports, then builds a MEF container from the assembly that
 * declares IPhone. It then drives device control, the phone and an MBTiles tile store only through
 * their exported interfaces. Main is synchronous, so the async discovery tasks are waited on with
 * Result. The tile file is written through one provider, which is disposed before a second
 * provider reopens the same path.
 */
using System;
using System.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Net.Wifi;
using Android.Telephony;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Maps.Tile;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Example
{
    /// <summary>
    /// Does the host's part: composes the library's MEF parts as the app does, sets the state of
    /// the stand-in device and prints what device control, phone and the MBTiles store give.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // The operator, SIM and data state are all set before any export is requested from the
            // container.
            var telephony = (TelephonyManager)Application.Context.GetSystemService(Context.TelephonyService);
            telephony.NetworkOperatorName = "Example Mobile";
            telephony.NetworkOperator = "46001";
            telephony.SimState = SimState.Ready;
            telephony.SimCountryIso = "cn";
            telephony.DataState = DataConnectionStatus.Connected;
            var wifi = (WifiManager)Application.Context.GetSystemService(Context.WifiService);
            // The two access points differ in security and strength: one offers WPA2-PSK at -48
            // dBm, the other is open at -70 dBm.
            wifi.AccessPointsInRange.Add(new ScanResult { Ssid = "Office", Bssid = "00:11:22:33:44:55", Capabilities = "[WPA2-PSK-CCMP][ESS]", Level = -48 });
            wifi.AccessPointsInRange.Add(new ScanResult { Ssid = "Guest", Bssid = "00:11:22:33:44:66", Capabilities = "[ESS]", Level = -70 });
            BluetoothAdapter.DefaultAdapter.Name = "Field controller";
            BluetoothAdapter.DefaultAdapter.DevicesInRange.Add(new BluetoothDevice { Name = "GNSS receiver", Address = "AA:BB:CC:00:00:01" });
            BluetoothAdapter.DefaultAdapter.DevicesInRange.Add(new BluetoothDevice { Name = "Laser rangefinder", Address = "AA:BB:CC:00:00:02" });

            // GetExport on this container throws when no part in that assembly matches the
            // requested contract.
            var container = new ContainerConfiguration().WithAssembly(typeof(IPhone).Assembly).CreateContainer();

            var device = container.GetExport<IDeviceControl>();
            // The handlers are attached before the switches below, so they are in place for the
            // state changes those switches cause.
            device.OnBluetoothStateOn += () => Console.WriteLine("Bluetooth switched on");
            device.OnBluetoothStateOff += () => Console.WriteLine("Bluetooth switched off");
            // C# evaluates arguments left to right, so EnableWifi runs before WifiState is read,
            // and the printed state is the one after the switch.
            Console.WriteLine("Wi-Fi enabled: {0}, now {1}", device.EnableWifi(), device.WifiState);
            Console.WriteLine("Mobile data enabled: {0}, now {1}", device.EnableMobileData(), device.MobileDataState);
            Console.WriteLine("Bluetooth enabled: {0}, now {1} ({2})", device.EnableBluetooth(), device.BluetoothState, device.BluetoothAdapterName);
            // Result blocks until the scan ends, and a fault surfaces wrapped in
            // AggregateException. With CancellationToken.None the task cannot end as cancelled.
            var aps = device.DiscoverWifi(CancellationToken.None).Result;
            foreach (var ap in aps) Console.WriteLine("Access point {0} {1} {2} {3} dBm", ap.Ssid, ap.Bssid, ap.Security, ap.Level);
            var devices = device.DiscoverBluetooth(d => Console.WriteLine("Found {0} {1}", d.Name, d.Address), CancellationToken.None).Result;
            Console.WriteLine("Bluetooth devices: {0}", devices.Count);
            // Indexing aps[0] needs the scan to have found at least one access point, so an empty
            // result throws here.
            Console.WriteLine("Joined {0}: {1}", aps[0].Ssid, device.WifiConnect(aps[0], "secret"));
            device.DisableBluetooth();
            device.DisableMobileData();
            Console.WriteLine("Bluetooth {0}, mobile data {1}", device.BluetoothState, device.MobileDataState);

            var phone = container.GetExport<IPhone>();
            Console.WriteLine("Operator {0}, MCC {1}, MNC {2}, SIM {3} ({4}), data {5}", phone.CellularProvider, phone.MCC, phone.MOC,
                phone.IsSimCardAvailable, phone.ICC, phone.IsCellularDataEnabled);
            phone.DialNumber("10086");
            // Last takes the most recently started activity, which is the one DialNumber just
            // started, and it throws if the sequence is empty.
            var dial = Application.Context.StartedActivities.Last();
            Console.WriteLine("Dial hands the system {0} {1} flags {2}", dial.Action, dial.Data, dial.Flags);

            // The GUID in "N" form is 32 hex digits with no hyphens, giving each run its own
            // folder and file.
            var folder = Path.Combine(Path.GetTempPath(), "ems-example-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "example.mbtiles");
            // The same index is used both to write the tile and to read it back below.
            var index = new TileIndex(3, 2, 2, TileSystem.Google);
            using (var tiles = container.GetExport<ITileProvider>("MBTilesProvider"))
            {
                tiles.Create(file);
                tiles.Name = "Example";
                tiles.Format = TileFormat.Png;
                tiles.BoundingBox = new EnvelopeLL(-180, -85, 180, 85);
                tiles.Center = new Coordinate(0, 0);
                tiles.FlushMetaData();
                tiles.SetTile(index, new byte[] { 1, 2, 3 });
            }
            // A second export is requested and opened on the same path only after the first
            // provider has been disposed.
            using (var tiles = container.GetExport<ITileProvider>("MBTilesProvider"))
            {
                Console.WriteLine("MBTiles reopened: {0}, name {1}, {2} tile(s), tile {3},{4},{5} = {6}", tiles.Open(file), tiles.Name,
                    tiles.Count, index.X, index.Y, index.Level, string.Join(",", tiles.GetTile(index)));
            }
            // The recursive delete removes the MBTiles file together with the folder, but it is
            // reached only if nothing above threw.
            Directory.Delete(folder, true);
        }
    }
}
