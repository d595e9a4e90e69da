namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// APP_SHOW_WINDOW
    /// selriza -> svc
    /// Request:
    /// Response: NONE
    /// Error: NONE
    /// </summary>
    public class APPShowWindow : IProtocolModel
    {
    }
}
