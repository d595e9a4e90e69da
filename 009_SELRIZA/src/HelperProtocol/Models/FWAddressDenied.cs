namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// FW_ADDRESS_DENIED
    /// selriza -> svc
    /// Request: NONE (FW_DENY_ADDRESS req)
    /// Response: NONE
    /// Error: NONE
    /// </summary>
    public class FWAddressDenied : IProtocolModel { }
}
