namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// FW_ENABLE
    /// selriza -> svc
    /// Request:
    /// Response: FW_ENABLED
    /// Error: NONE
    /// </summary>
    public class FWEnable : IProtocolModel { }
}
