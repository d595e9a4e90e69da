using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;

namespace SELRIZA.Utils.Route
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class RouteManager
    {
        public void AddRoute(string host)
        {
            // A host that is empty or holds whitespace or a quote would split into extra route.exe
            // arguments, so it is silently ignored.
            if (!IsSafeArgument(host))
                return;

            var gateway = GetDefaultGateway();
            // With no gateway found, no route is added and nothing is reported.
            if (!string.IsNullOrEmpty(gateway))
            {
                RouteProcess prc = new RouteProcess(@"ADD " + host + @" MASK 255.255.255.255 " + gateway);
                prc.Start();
            }
        }

        public void DeleteRoute(string host)
        {
            if (!IsSafeArgument(host))
                return;

            RouteProcess prc = new RouteProcess(@"DELETE " + host);
            prc.Start();
        }

        static bool IsSafeArgument(string value)
        {
            return !string.IsNullOrEmpty(value) && !value.Any(c => char.IsWhiteSpace(c) || c == '"');
        }

        string GetDefaultGateway()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up)
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties()?.GatewayAddresses)
                .Select(g => g?.Address)
                .Where(a => a != null)
                .FirstOrDefault()?.ToString();
        }
    }
}
