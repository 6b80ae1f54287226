/*
 * Base for monitors built on an Android broadcast receiver. Start registers the receiver with the
 * filter that a subclass supplies and marks it active, Stop unregisters it and marks it inactive,
 * and OnActiveChanged reports each transition.
 */
using System;
using Android.Content;
using Android.Runtime;
using Brimeto.Ems.Bsi.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Types;

namespace Brimeto.Ems.Bsl.Util
{
    [Code(Developers.TSun)]
    public abstract class BroadcastReceiverMonitor : BroadcastReceiver, IMonitor
    {
        bool _active;
        protected abstract IntentFilter Filter { get; }

        public BroadcastReceiverMonitor() { }

        protected BroadcastReceiverMonitor(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<EventArgs<bool>> OnActiveChanged;

        public virtual bool Active
        {
            get => _active;
            protected set
            {
                // OnActiveChanged is raised only on an actual change, so a second Start or a
                // second Stop does not repeat the event.
                if (_active != value)
                {
                    _active = value;
                    OnActiveChanged?.Invoke(this, new EventArgs<bool>(_active));
                }
            }
        }

        public virtual bool Start()
        {
            DroidUtils.RegisterReceiver(this, Filter);
            // The value of the assignment is returned, so Start reports true whenever registration
            // did not throw.
            return Active = true;
        }

        public virtual void Stop()
        {
            DroidUtils.UnregisterReceiver(this);
            Active = false;
        }

        public event EventHandler<EventArgs<System.Exception>> OnException;

        protected void ReportException(System.Exception exception)
        {
            OnException?.Invoke(this, new EventArgs<System.Exception>(exception));
        }
    }
}
