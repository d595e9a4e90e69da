/*
 * Contract for a transport that sends messages, starts and stops, and raises events for received
 * messages or socket failures.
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
