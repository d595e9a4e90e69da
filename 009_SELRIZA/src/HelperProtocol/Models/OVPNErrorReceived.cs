namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// OVPN_ERROR
    /// selriza <- svc
    /// Request: NONE
    /// Response:
    /// Error: NONE
    /// </summary>
    public class OVPNErrorReceived : IProtocolModel
    {
        /// <summary>
        /// Error text from the process, carried as one plain string.
        /// </summary>
        public string Data { get; set; }
    }
}
