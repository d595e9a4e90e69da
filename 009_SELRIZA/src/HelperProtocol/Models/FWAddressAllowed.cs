namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// FW_ADDRESS_ALLOWED
    /// selriza -> svc
    /// Request: NONE (FW_ALLOW_ADDRESS req)
    /// Response: NONE
    /// Error: NONE
    /// </summary>
    public class FWAddressAllowed : IProtocolModel { }
}
