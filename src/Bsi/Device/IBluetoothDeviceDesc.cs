using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Device
{
    /// <summary>
    /// A Bluetooth device found by a discovery.
    /// </summary>
    [Code(Developers.DTian)]
    public interface IBluetoothDeviceDesc
    {
        string Name { get; }

        /// <summary>
        /// The hardware address, e.g. "00:11:22:AA:BB:CC".
        /// </summary>
        string Address { get; }
    }
}
