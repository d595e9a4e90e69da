namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// SERVICE_START
    /// selriza -> svc
    /// Request: NONE
    /// Response: SERVICE_STARTED
    /// Error: NONE
    /// </summary>
    public class SRVStart : IProtocolModel
    {
        /// <summary>
        /// Names the service to start; the reply echoes a name in SRVStarted.
        /// </summary>
        public string ServiceName { get; set; }
    }
}
