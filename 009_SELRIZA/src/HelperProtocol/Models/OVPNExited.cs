namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// OVPN_EXITED
    /// selriza <- svc
    /// Request: NONE
    /// Response:
    /// Error: NONE
    /// </summary>
    public class OVPNExited : IProtocolModel { }
}
