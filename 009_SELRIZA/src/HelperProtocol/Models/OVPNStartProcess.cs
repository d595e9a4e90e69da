namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// OVPN_START_PROCESS
    /// selriza -> svc
    /// Request:
    /// Response: OVPN_STARTED
    /// Error: NONE
    /// </summary>
    public class OVPNStartProcess : IProtocolModel
    {
        /// <summary>
        /// Both paths are sent as given; nothing on this side checks that they exist.
        /// </summary>
        public string ExePath { get; set; }
        public string ConfigPath { get; set; }
    }
}
