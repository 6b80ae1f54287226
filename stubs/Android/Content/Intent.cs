// Stand-in for Xamarin.Android's Android.Content.Intent, ActivityFlags and ComponentName: an
// intent's action, data, extras, flags and target component.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// A description of an operation to perform: an action on data, with extras and flags.
    /// </summary>
    public class Intent
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSendto = "android.intent.action.SENDTO";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        /// <summary>
        /// An intent that opens the activity class type in the package of the context.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }

        public ComponentName Component { get; }

        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            _extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return _extras.TryGetValue(name, out object value) ? value as string : null;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return _extras.TryGetValue(name, out object value) && value is int number ? number : defaultValue;
        }

        public IParcelable GetParcelableExtra(string name)
        {
            return _extras.TryGetValue(name, out object value) ? value as IParcelable : null;
        }
    }

    /// <summary>
    /// The flags of an intent that starts an activity.
    /// </summary>
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    /// <summary>
    /// The class of a component, named by its full type name.
    /// </summary>
    public class ComponentName
    {
        public ComponentName(Context packageContext, Type type)
        {
            ClassName = type.FullName;
        }

        public string ClassName { get; }
    }
}
