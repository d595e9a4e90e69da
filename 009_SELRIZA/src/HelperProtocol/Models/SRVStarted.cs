namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// SERVICE_STARTED
    /// selriza <- svc
    /// Request: NONE (SERVICE_START req)
    /// Response:
    /// Error: NONE
    /// </summary>
    public class SRVStarted : IProtocolModel
    {
        /// <summary>
        /// Carries the service name from the SERVICE_START request this answers.
        /// </summary>
        public string ServiceName { get; set; }
    }
}
