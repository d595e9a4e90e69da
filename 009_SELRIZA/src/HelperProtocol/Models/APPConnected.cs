namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// APP_CONNECTED
    /// selriza -> svc
    /// Request:
    /// Response: NONE
    /// Error: NONE
    /// </summary>
    public class APPConnected : IProtocolModel
    {
        /// <summary>
        /// The install helper sends this as false when it asks the program to terminate.
        /// </summary>
        public bool IsSelrizaApplication { get; set; }
    }
}
