namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// SERVICE_ERROR
    /// selriza <- svc
    /// Request:
    /// Response:
    /// Error: YES
    /// </summary>
    public class SRVError : IProtocolModel
    {
        /// <summary>
        /// Names the failed service; this is the only model whose summary marks it as an error.
        /// </summary>
        public string ServiceName { get; set; }
    }
}
