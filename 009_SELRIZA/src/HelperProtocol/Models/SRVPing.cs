namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// SERVICE_PING
    /// selriza <-> svc
    /// Request:
    /// Response:
    /// Error: NO
    /// </summary>
    public class SRVPing : IProtocolModel { }
}
