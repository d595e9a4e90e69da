namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// FW_DISABLED
    /// selriza <- svc
    /// Request: NONE (FW_DISABLE req)
    /// Response:
    /// Error: NONE
    /// </summary>
    public class FWDisabled : IProtocolModel { }
}
