namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// FW_ENABLED
    /// selriza <- svc
    /// Request: NONE (FW_ENABLE req)
    /// Response:
    /// Error: NONE
    /// </summary>
    public class FWEnabled : IProtocolModel { }
}
