namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// OVPN_STOP_PROCESS
    /// selriza -> svc
    /// Request:
    /// Response: OVPN_EXITED
    /// Error: NONE
    /// </summary>
    public class OVPNStopProcess : IProtocolModel { }
}
