namespace SELRIZA.HelperProtocol.Models
{
    /// <summary>
    /// Payload of a ProtocolMessage, sent as JSON
    /// </summary>
    public interface IProtocolModel
    {
    }
}
