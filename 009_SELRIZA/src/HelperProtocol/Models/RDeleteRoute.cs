namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// ROUTE_DELETE_ROUTE
    /// selriza -> svc
    /// Request:
    /// Response: NONE
    /// Error: NONE
    /// </summary>
    public class RDeleteRoute : IProtocolModel
    {
        /// <summary>
        /// The host is sent as a string; nothing on this side checks its format.
        /// </summary>
        public string Host { get; set; }
    }
}
