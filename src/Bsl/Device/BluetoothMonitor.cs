/*
 * Forwards each intent its receiver gets, unchanged, as an event, with the filter built from the
 * action names given to the constructor. BluetoothController keeps one instance for state changes
 * and creates another per discovery for the found and finished actions.
 */
using System;
using Android.Content;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// Receives the Bluetooth broadcasts of the given actions while active and raises each intent.
    /// </summary>
    [Code(Developers.DTian)]
    class BluetoothMonitor : Util.BroadcastReceiverMonitor
    {
        private readonly string[] _actions;

        public event EventHandler<EventArgs<Intent>> OnIntentReceived;

        public BluetoothMonitor(params string[] actions)
        {
            _actions = actions;
        }

        /// <summary>
        /// A new filter is built on each read and holds every action passed to the constructor, so
        /// an empty list yields a filter with no actions.
        /// </summary>
        protected override IntentFilter Filter
        {
            get
            {
                var filter = new IntentFilter();
                foreach (string action in _actions)
                {
                    filter.AddAction(action);
                }
                return filter;
            }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            // When nothing is subscribed, the received intent is simply dropped.
            OnIntentReceived?.Invoke(this, new EventArgs<Intent>(intent));
        }
    }
}
