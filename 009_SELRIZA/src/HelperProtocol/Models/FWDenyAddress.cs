namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// FW_DENY_ADDRESS
    /// selriza -> svc
    /// Request: NONE
    /// Response: FW_ADDRESS_DENIED
    /// Error: NONE
    /// </summary>
    public class FWDenyAddress : IProtocolModel
    {
        /// <summary>
        /// The address is passed on as given; nothing on this side checks its format.
        /// </summary>
        public string Address { get; set; }
    }
}
