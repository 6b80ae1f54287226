/*
 * Tests IDeviceControl, resolved from its own assembly through a System.Composition container, as
 * it drives Wi-Fi and Bluetooth through the system WifiManager and BluetoothAdapter. The tests set
 * those adapters' enabled flags and in-range lists directly. The constructor runs before each
 * test, turning both radios on and seeding two access points and two Bluetooth devices. Each
 * awaited discovery is bounded by a ten-second wait.
 */
using System;
using System.Collections.Generic;
using System.Composition.Hosting;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Net.Wifi;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Bsi.Util;
using Brimeto.Ems.Bsl.Device;
using Xunit;

namespace Brimeto.Ems.Tests
{
    /// <summary>
    /// Tests in the Device collection run one at a time, since they all share the static
    /// WifiManager and BluetoothAdapter.
    /// </summary>
    [Collection("Device")]
    public class DeviceControlTests
    {
        /// <summary>
        /// Bounds every awaited discovery, so a task that never completes fails its test instead of
        /// hanging it.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its export from a fresh
        /// container.
        /// </summary>
        private readonly IDeviceControl _control = new ContainerConfiguration()
            .WithAssembly(typeof(IDeviceControl).Assembly).CreateContainer().GetExport<IDeviceControl>();

        private static WifiManager Wifi => (WifiManager)Application.Context.GetSystemService(Context.WifiService);

        private static BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;

        /// <summary>
        /// Runs before every test, resetting the radio flags and in-range lists that earlier tests
        /// may have changed.
        /// </summary>
        public DeviceControlTests()
        {
            Wifi.IsWifiEnabled = true;
            Wifi.AccessPointsInRange.Clear();
            Wifi.AccessPointsInRange.Add(new ScanResult { Ssid = "Site", Bssid = "aa:bb:cc:00:00:01", Capabilities = "[WPA2-PSK-CCMP][ESS]", Level = -48 });
            Wifi.AccessPointsInRange.Add(new ScanResult { Ssid = "Guest", Bssid = "aa:bb:cc:00:00:02", Capabilities = "[ESS]", Level = -71 });
            Adapter.IsEnabled = true;
            Adapter.DevicesInRange.Clear();
            Adapter.DevicesInRange.Add(new BluetoothDevice { Name = "GNSS receiver", Address = "00:11:22:AA:BB:01" });
            Adapter.DevicesInRange.Add(new BluetoothDevice { Name = "Laser", Address = "00:11:22:AA:BB:02" });
        }

        [Fact]
        public void ReadsAndSwitchesEachRadio()
        {
            // The control reads the adapter name live from the system adapter.
            Adapter.Name = "Field tablet";
            Assert.Equal("Field tablet", _control.BluetoothAdapterName);

            Assert.True(_control.EnableWifi());
            Assert.True(_control.WifiState);
            _control.DisableWifi();
            Assert.False(_control.WifiState);

            Assert.True(_control.EnableMobileData());
            Assert.True(_control.MobileDataState);
            _control.DisableMobileData();
            Assert.False(_control.MobileDataState);

            // Bluetooth starts on, so it is switched off first to show both transitions.
            _control.DisableBluetooth();
            Assert.False(_control.BluetoothState);
            Assert.True(_control.EnableBluetooth());
            Assert.True(_control.BluetoothState);
        }

        [Fact]
        public void SwitchingBluetoothRaisesItsStateEvents()
        {
            var events = new List<string>();
            _control.OnBluetoothStateOn += () => events.Add("on");
            _control.OnBluetoothStateOff += () => events.Add("off");

            _control.DisableBluetooth();
            _control.EnableBluetooth();

            // Each switch raises its event once, in order.
            Assert.Equal(new[] { "off", "on" }, events);
        }

        [Fact]
        public async Task DiscoverBluetoothReportsEachDeviceAndReturnsThemAll()
        {
            var found = new List<string>();

            // The callback sees each device as it is found, in the order they were added. The
            // completed task returns all of them.
            IReadOnlyList<IBluetoothDeviceDesc> devices = await _control
                .DiscoverBluetooth(d => found.Add(d.Name), CancellationToken.None).WaitAsync(Timeout);

            Assert.Equal(new[] { "GNSS receiver", "Laser" }, found);
            Assert.Equal(new[] { "00:11:22:AA:BB:01", "00:11:22:AA:BB:02" }, devices.Select(d => d.Address));
        }

        [Fact]
        public async Task DiscoverWifiReturnsTheAccessPointsInRange()
        {
            IReadOnlyList<IWifiApDesc> aps = await _control.DiscoverWifi(CancellationToken.None).WaitAsync(Timeout);

            Assert.Equal(2, aps.Count);
            // Security carries the raw capability string from the scan result.
            Assert.Equal(("Site", "aa:bb:cc:00:00:01", "[WPA2-PSK-CCMP][ESS]", -48), (aps[0].Ssid, aps[0].Bssid, aps[0].Security, aps[0].Level));
            Assert.Equal("Guest", aps[1].Ssid);
        }

        [Theory]
        [InlineData("Site", "s3cret", "\"s3cret\"", KeyManagementType.WpaPsk)]
        [InlineData("Guest", "", null, KeyManagementType.None)]
        public async Task WifiConnectJoinsSecuredWithItsPasswordAndOpenWithNone(string ssid, string password, string key, KeyManagementType keyManagement)
        {
            IWifiApDesc ap = (await _control.DiscoverWifi(CancellationToken.None).WaitAsync(Timeout)).Single(a => a.Ssid == ssid);

            Assert.True(_control.WifiConnect(ap, password));

            // The joined network is the last configured one. Its SSID and pre-shared key are
            // stored in quotes, and an open network has no key.
            WifiConfiguration config = Wifi.ConfiguredNetworks.Last();
            Assert.Equal("\"" + ssid + "\"", config.Ssid);
            Assert.Equal(key, config.PreSharedKey);
            // KeyManagementType values are used as bit indexes into the AllowedKeyManagement set.
            Assert.True(config.AllowedKeyManagement.Get((int)keyManagement));
        }

        [Fact]
        public async Task CancelledDiscoveriesEnd()
        {
            var cts = new CancellationTokenSource();
            var found = new List<IBluetoothDeviceDesc>();

            // The callback cancels on the first device. Discovery must then stop after exactly one
            // report, end with cancellation and leave the adapter no longer discovering.
            Task<IReadOnlyList<IBluetoothDeviceDesc>> bluetooth = _control.DiscoverBluetooth(d =>
            {
                found.Add(d);
                cts.Cancel();
            }, cts.Token);

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => bluetooth.WaitAsync(Timeout));
            Assert.Single(found);
            Assert.False(Adapter.IsDiscovering);
            // The token is already cancelled, so Wi-Fi discovery ends with cancellation too.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => _control.DiscoverWifi(cts.Token).WaitAsync(Timeout));
        }

        [Fact]
        public async Task DiscoveriesWithTheRadioOffFindNothing()
        {
            // With both radios off, discovery completes with empty lists rather than failing, and
            // a null callback is accepted.
            Wifi.IsWifiEnabled = false;
            Adapter.IsEnabled = false;

            Assert.Empty(await _control.DiscoverWifi(CancellationToken.None).WaitAsync(Timeout));
            Assert.Empty(await _control.DiscoverBluetooth(null, CancellationToken.None).WaitAsync(Timeout));
        }

        [Fact]
        public void MonitorStartAndStopSwitchActiveAndRaiseOnActiveChanged()
        {
            // The monitor reports scans only while active, so the scan before Stop is counted and
            // the one after is not. OnActiveChanged fires true, then false.
            var monitor = new WifiMonitor(Wifi);
            IMonitor asMonitor = monitor;
            var changes = new List<bool>();
            int scans = 0;
            asMonitor.OnActiveChanged += (s, e) => changes.Add(e.Value);
            monitor.OnScanResultAvailable += (s, e) => scans++;

            Assert.True(asMonitor.Start());
            Assert.True(asMonitor.Active);
            Wifi.StartScan();
            asMonitor.Stop();
            Assert.False(asMonitor.Active);
            Wifi.StartScan();

            Assert.Equal(new[] { true, false }, changes);
            Assert.Equal(1, scans);
        }
    }
}
