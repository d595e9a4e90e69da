namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// OVPN_STARTED
    /// selriza <- svc
    /// Request: NONE (OVPN_START_PROCESS req)
    /// Response:
    /// Error: NONE
    /// </summary>
    public class OVPNStarted : IProtocolModel { }
}
