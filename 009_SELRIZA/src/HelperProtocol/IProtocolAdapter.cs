/*
 * Sends protocol messages, starts and stops the channel, and reports received messages and socket
 * failures.
 */
namespace SELRIZA.HelperProtocol
{
    public interface IProtocolAdapter
    {
        void SendMessage(ProtocolMessage message);
        void Start();
        void Stop();

        event ProtocolMessageHandler OnMessageReceived;
        event SocketFailedHandler OnSocketFailed;
    }
}
