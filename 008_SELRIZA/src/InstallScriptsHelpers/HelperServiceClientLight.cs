/*
 * Lets the installer helpers reach the local helper service. Connect reads the service's TCP port
 * from a registry value under HKEY_LOCAL_MACHINE and opens a loopback connection,
 * TerminateProgramInstance sends one APP_CONNECTED message, and Disconnect tears the connection
 * down. The ProtocolAdapter is never started, so no reader thread runs and replies go unread; it
 * only frames outgoing messages. Until a Connect succeeds the adapter is null and sends are
 * skipped.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using Newtonsoft.Json;
using SELRIZA.HelperProtocol;
using SELRIZA.HelperProtocol.Models;

namespace SELRIZA.InstallScriptsHelpers
{
    public class HelperServiceClientLight
    {
        private Socket socket;
        private IProtocolAdapter adapter;
        /// <summary>
        /// Connect to the service via port. Port received from registry.
        /// </summary>
        /// <returns>True if connected to a service</returns>
        public bool Connect()
        {
            try
            {
                // Null when the key or the value is missing, or when the value is not a 32-bit
                // integer.
                int? port = GetServicePort();
                if (port == null)
                {
                    return false;
                }
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Only SocketException is caught, so a refused connection returns false while
                // registry errors propagate to the caller.
                socket.Connect(IPAddress.Loopback, port.Value);
            }
            catch (SocketException)
            {
                //Socket failed
                socket?.Dispose();
                return false;
            }
            adapter = new ProtocolAdapter(socket);
            return true;
        }

        /// <summary>
        /// Disconnect from the helper service
        /// </summary>
        public void Disconnect()
        {
            if (socket != null)
            {
                // Stop closes the socket and clears the adapter's own reference to it; the Dispose
                // that follows releases this class's handle too.
                adapter?.Stop();
                socket.Dispose();
                socket = null;
            }
        }

        /// <summary>
        /// Get Helper Service Registry Port
        /// </summary>
        /// <returns>null or port</returns>
        private int? GetServicePort()
        {
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Lanvitor Limited\HelperService"))
            {
                // The as int? cast turns any non-integer value into null instead of throwing.
                return registryKey?.GetValue("Port") as int?;
            }
        }

        public void TerminateProgramInstance()
        {
            APPConnected model = new APPConnected
            {
                IsSelrizaApplication = false
            };
            // Only this one message is sent and no reply is awaited; TerminateProcessHelper
            // afterwards polls for the processes to go away.
            SendMessage(MsgType.APP_CONNECTED, model);
        }

        private void SendMessage(MsgType type, IProtocolModel model)
        {
            // The model becomes its own JSON string first and is then embedded as Payload. On the
            // wire it therefore appears as an escaped string inside the outer message JSON, and
            // ModelsFactory.GetMessagePayload parses it a second time.
            string payload = JsonConvert.SerializeObject(model);
            var message = new ProtocolMessage()
            {
                Type = type,
                Payload = payload
            };
            adapter?.SendMessage(message);
        }
    }
}
