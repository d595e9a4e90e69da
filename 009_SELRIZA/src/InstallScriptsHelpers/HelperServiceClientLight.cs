/*
 * Connects to the helper service on the loopback address, at a TCP port read from the local
 * machine registry, and sends it one APP_CONNECTED message before disconnecting. Connect must
 * succeed first, or adapter stays null and sending does nothing. The adapter's reader thread is
 * never started, so replies are not read.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Net;
using System.Net.Sockets;
using SELRIZA.HelperProtocol;
using SELRIZA.HelperProtocol.Models;

namespace SELRIZA.InstallScriptsHelpers
{
    public class HelperServiceClientLight
    {
        private Socket socket;
        private IProtocolAdapter adapter;

        public bool Connect()
        {
            try
            {
                var port = GetServicePort();
                if (!port.HasValue)
                    return false;

                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Connect(IPAddress.Loopback, port.Value);
            }
            catch (SocketException)
            {
                // Disposes a socket whose connect failed; other exception types, such as those
                // from registry access, are not caught here.
                socket?.Dispose();
                return false;
            }

            adapter = new ProtocolAdapter(socket);
            return true;
        }

        public void Disconnect()
        {
            if (socket != null)
            {
                // Stop closes the socket and drops the adapter's reference before the socket is
                // disposed here.
                adapter?.Stop();
                socket.Dispose();
                socket = null;
            }
        }

        private int? GetServicePort()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lanvitor Limited\HelperService"))
            {
                if (key != null)
                {
                    // Only a DWORD value comes back as int; a missing value or another type gives
                    // null, and Connect then returns false.
                    return key.GetValue("Port") as int?;
                }
            }
            return null;
        }

        public void TerminateProgramInstance()
        {
            var payload = new APPConnected
            {
                IsSelrizaApplication = false
            };
            SendMessage(MsgType.APP_CONNECTED, payload);
        }

        private void SendMessage(MsgType type, IProtocolModel model)
        {
            string payload = JsonConvert.SerializeObject(model);
            var message = new ProtocolMessage
            {
                Type = type,
                Payload = payload
            };

            adapter?.SendMessage(message);
        }
    }
}
