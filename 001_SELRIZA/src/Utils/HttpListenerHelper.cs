/*
 * Finds a free loopback TCP port by briefly binding a listener to it.
 */
using System.Net;
using System.Net.Sockets;

namespace SELRIZA.Utils
{
    public static class HttpListenerHelper
    {
        public static int GetRandomUnusedPort()
        {
            // Port 0 asks the OS to assign a free port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
