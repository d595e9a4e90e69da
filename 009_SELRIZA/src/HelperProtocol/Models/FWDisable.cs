namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// FW_DISABLE
    /// selriza -> svc
    /// Request:
    /// Response: FW_DISABLED
    /// Error: NONE
    /// </summary>
    public class FWDisable : IProtocolModel { }
}
