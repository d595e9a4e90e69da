namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// OVPN_OUTPUT_DATA
    /// selriza <- svc
    /// Request: NONE
    /// Response:
    /// Error: NONE
    /// </summary>
    public class OVPNOutputDataReceived : IProtocolModel
    {
        /// <summary>
        /// Output text from the process, carried as one plain string.
        /// </summary>
        public string Data { get; set; }
    }
}
