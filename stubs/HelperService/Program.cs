// Stand-in for the helper service, a separate program of the product that is not in this repo.
// It listens on loopback, writes its port to HKLM\SOFTWARE\Lanvitor Limited\HelperService (Port)
// where the install scripts read it, and prints each framed message it receives.
using System;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using SELRIZA.HelperProtocol;

namespace SELRIZA.Stubs.HelperService
{
    class Program
    {
        static void Main(string[] args)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Lanvitor Limited\HelperService"))
            {
                key.SetValue("Port", port, RegistryValueKind.DWord);
            }
            Console.WriteLine($"Helper service stand-in listening on 127.0.0.1:{port}");

            while (true)
            {
                var adapter = new ProtocolAdapter(listener.AcceptSocket());
                adapter.OnMessageReceived += message => Console.WriteLine($"{message.Type} {message.Payload}");
                adapter.Start();
            }
        }
    }
}
