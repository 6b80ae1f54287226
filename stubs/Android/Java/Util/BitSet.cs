// Stand-in for Xamarin.Android's Java.Util.BitSet, the set of bits a Wi-Fi configuration allows.
using System.Collections.Generic;

namespace Java.Util
{
    /// <summary>
    /// A set of bits, each clear until set.
    /// </summary>
    public class BitSet
    {
        private readonly HashSet<int> _set = new HashSet<int>();

        public void Set(int bitIndex)
        {
            _set.Add(bitIndex);
        }

        public bool Get(int bitIndex)
        {
            return _set.Contains(bitIndex);
        }
    }
}
