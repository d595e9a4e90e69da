/*
 * Declares the callback signatures for IProtocolAdapter's received-message and socket-failure
 * events.
 */
using System;
using System.Net.Sockets;
using Newtonsoft.Json;

namespace SELRIZA.HelperProtocol
{
    public delegate void ProtocolMessageHandler(ProtocolMessage message);
    public delegate void SocketFailedHandler(Exception ex);
}
