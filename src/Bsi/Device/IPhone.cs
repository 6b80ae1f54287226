using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Device
{
    /// <summary>
    /// The phone of the device: its SIM and cellular network, and the system's dialer, messaging
    /// and e-mail.
    /// </summary>
    [Code(Developers.TSun)]
    public interface IPhone
    {
        /// <summary>
        /// The name of the network operator.
        /// </summary>
        string CellularProvider { get; }

        /// <summary>
        /// Whether cellular data is connected or connecting.
        /// </summary>
        bool IsCellularDataEnabled { get; }

        bool IsCellularDataRoaming { get; }

        bool IsSimCardAvailable { get; }

        /// <summary>
        /// The ISO country code of the SIM.
        /// </summary>
        string ICC { get; }

        /// <summary>
        /// The mobile country code of the network operator.
        /// </summary>
        string MCC { get; }

        /// <summary>
        /// The mobile network code of the network operator.
        /// </summary>
        string MOC { get; }

        /// <summary>
        /// Opens the dialer with the number.
        /// </summary>
        void DialNumber(string number);

        /// <summary>
        /// Opens the messaging app with a message of the text to the number.
        /// </summary>
        void SendSMS(string number, string text);

        /// <summary>
        /// Opens the e-mail app with a message to the address; subject and body may be null.
        /// </summary>
        void Email(string to, string subject, string body);
    }
}
