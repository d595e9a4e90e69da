namespace SELRIZA.HelperProtocol
{
    /// <summary>
    /// One message of the helper service protocol; Payload is the JSON of the model for Type.
    /// </summary>
    public class ProtocolMessage
    {
        public MsgType Type { get; set; }
        public string Payload { get; set; }
    }
}
