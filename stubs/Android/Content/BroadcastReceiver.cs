// Stand-in for Xamarin.Android's Android.Content.BroadcastReceiver and IntentFilter: a receiver
// of broadcast intents and the set of actions it is registered for.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content
{
    /// <summary>
    /// Receives the intents broadcast for the actions it was registered with.
    /// </summary>
    public abstract class BroadcastReceiver
    {
        public BroadcastReceiver()
        {
        }

        /// <summary>
        /// The runtime's constructor for wrapping an existing Java object; here it wraps nothing.
        /// </summary>
        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>
    /// The actions a receiver is registered for.
    /// </summary>
    public class IntentFilter
    {
        private readonly List<string> _actions = new List<string>();

        public void AddAction(string action)
        {
            _actions.Add(action);
        }

        public bool HasAction(string action)
        {
            return _actions.Contains(action);
        }
    }
}
