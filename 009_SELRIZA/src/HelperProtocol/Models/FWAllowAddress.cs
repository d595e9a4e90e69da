namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// FW_ALLOW_ADDRESS
    /// selriza -> svc
    /// Request: NONE
    /// Response: FW_ADDRESS_ALLOWED
    /// Error: NONE
    /// </summary>
    public class FWAllowAddress : IProtocolModel
    {
        /// <summary>
        /// The address is passed on as given; nothing on this side checks its format.
        /// </summary>
        public string Address { get; set; }
    }
}
