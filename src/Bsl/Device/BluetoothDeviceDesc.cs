/*
 * Copies the name and address out of a discovered BluetoothDevice once, at construction, into
 * read-only properties.
 */
using Android.Bluetooth;
using Brimeto.Ems.Bsi.Device;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsl.Device
{
    /// <summary>
    /// A Bluetooth device as a discovery reported it.
    /// </summary>
    [Code(Developers.DTian)]
    class BluetoothDeviceDesc : IBluetoothDeviceDesc
    {
        public BluetoothDeviceDesc(BluetoothDevice device)
        {
            // A null device throws ArgumentNullException before any property is read.
            Requires.NotNull(device, nameof(device));
            Name = device.Name;
            Address = device.Address;
        }

        public string Name { get; }

        public string Address { get; }
    }
}
