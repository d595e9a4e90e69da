/*
 * Keeps one shared provider that builds a DNS service from DNS-over-HTTPS settings and caches it.
 * UpdateSettings stores new settings and drops the cache, so the next GetDNS call asks DnsFactory
 * for a new service.
 */
namespace SELRIZA.DnsService
{
    using System;
    using DnsService.Services;
    using System.Threading.Tasks;

    public class DnsProvider 
    {
        private static DnsProvider instance;

        private DoHServer Server { get; set; }

        private IDnsService currentServer;

        private bool DoHEnabled { get; set; } = true;

        private bool DoHAuto { get; set; } = true;

        private DnsProvider()
        {
            
        }

        public static DnsProvider GetInstance()
        {
            if (instance == null)
            {
                instance = new DnsProvider();
            }

            return instance;
        }

        public void UpdateSettings(bool enabled, bool auto, DoHServer server)
        {
            DoHEnabled = enabled;
            DoHAuto = auto;
            Server = server;

            // Without this reset, GetDNS would keep returning the service built from the old
            // settings.
            currentServer = null;
        }

        public async Task<IDnsService> GetDNS()
        {
            // The factory runs only when nothing is cached; later calls reuse its result.
            if (currentServer == null)
            {
                currentServer = await DnsFactory.GetDnsService(DoHEnabled, DoHAuto, Server);
            }
            
            return currentServer;
        }
    }
}
