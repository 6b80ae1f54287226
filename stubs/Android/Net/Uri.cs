// Stand-in for Xamarin.Android's Android.Net.Uri and the plain ConnectivityManager service type.
using System.Text;

namespace Android.Net
{
    /// <summary>
    /// A URI reference, kept as the text it was parsed from.
    /// </summary>
    public class Uri
    {
        private const string Unreserved = "_-!.~'()*";

        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        /// <summary>
        /// Encodes every character but letters, digits and "_-!.~'()*" as %XX escapes of its UTF-8
        /// bytes. Returns null for null.
        /// </summary>
        public static string Encode(string s)
        {
            if (s == null)
            {
                return null;
            }
            var builder = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || Unreserved.IndexOf(c) >= 0)
                {
                    builder.Append(c);
                }
                else
                {
                    builder.Append('%').Append(b.ToString("X2"));
                }
            }
            return builder.ToString();
        }

        public override string ToString()
        {
            return _text;
        }
    }

    /// <summary>
    /// The connectivity service; the simulated device has one but nothing calls it.
    /// </summary>
    public class ConnectivityManager
    {
    }
}
