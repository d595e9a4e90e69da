namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// APP_TERMINATE_PROCESS
    /// selriza -> svc
    /// svc -> selriza
    /// uvpnsetup <- svc
    /// Request:
    /// Response: NONE
    /// Error: NONE
    /// </summary>
    public class APPTerminateProcess : IProtocolModel { }
}
