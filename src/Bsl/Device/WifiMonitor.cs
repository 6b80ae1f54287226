/*
 * Listens for Android's Wi-Fi scan-results broadcast and, on each one, raises
 * OnScanResultAvailable with the WifiManager's current scan results. The base class registers the
 * receiver with the filter defined here.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.Runtime;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsl.Device
{
    [BroadcastReceiver]
    [Code(Developers.DTian)]
    class WifiMonitor : Util.BroadcastReceiverMonitor
    {
        private WifiManager _wifiManager;

        public event EventHandler<EventArgs<IEnumerable<ScanResult>>> OnScanResultAvailable;
        /// <summary>
        /// Lets Android create the receiver; an instance built this way has no WifiManager, so
        /// OnReceive raises nothing.
        /// </summary>
        public WifiMonitor() { }
        public WifiMonitor(WifiManager wifiManager)
        {
            _wifiManager = wifiManager;
        }

        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object.
        /// </summary>
        protected WifiMonitor(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        protected override IntentFilter Filter
        {
            get
            {
                var filter = new IntentFilter();
                filter.AddAction(WifiManager.ScanResultsAvailableAction);
                return filter;
            }
        }

        public override void OnReceive(Context context, Intent intent)
        {

            if (_wifiManager != null && OnScanResultAvailable != null)
            {
                OnScanResultAvailable(this, new EventArgs<IEnumerable<ScanResult>>(_wifiManager.ScanResults));
            }
        }
    }
}
