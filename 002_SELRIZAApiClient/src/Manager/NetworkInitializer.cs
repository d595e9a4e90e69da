/*
 * Runs a one-shot startup sequence that decides whether the API can be reached. Start launches
 * CheckNetworkAsync, which waits up to 30 seconds for the shared NetworkStatusChecker to report
 * internet. It then checks that a DNS service can be obtained, and health-checks API domains from
 * ApiDomainsManager, banning each failing one until one answers. Progress is reported as
 * NetworkInitializerEvent values through NetworkEvent, marshalled onto AppDispatcher. Wait awaits
 * that task and reports whether usable domains remain, so Start must be called first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

using SELRIZA.ApiClient.Models.Responses;
using SELRIZA.DnsService;
using SELRIZA.LoggingService;


namespace SELRIZA.ApiClient.Manager
{
    public delegate void CompletedEventHandler();

    /// <summary>
    /// Events raised during startup; HasBlockedDomains is sent only when a working domain was still
    /// found.
    /// </summary>
    public enum NetworkInitializerEvent
    {
        HasNetworkConnection,
        InternetUnavailable,
        ApiServersBlocked,
        HasBlockedDomains,
        DNSUnavailable
    }

    public delegate void NetworkEventHandler(NetworkInitializerEvent e);

    public class NetworkInitializer
    {
        private readonly NetworkStatusChecker checker;
        private readonly ApiDomainsManager domainsManager;
        /// <summary>
        /// Created once per instance. After Cancel, a later Start runs with an already-cancelled
        /// token, exits the wait loop at once and reports InternetUnavailable.
        /// </summary>
        private readonly CancellationTokenSource tokenSrc;

        private Task task;

        /// <summary>
        /// If no dispatcher is set, SendEvent raises nothing, because events are delivered only
        /// through it.
        /// </summary>
        public Dispatcher AppDispatcher { get; set; }
        public event NetworkEventHandler NetworkEvent;

        internal NetworkInitializer(NetworkStatusChecker checker)
        {
            this.checker = checker;

            domainsManager = ApiDomainsManager.GetInstance();

            tokenSrc = new CancellationTokenSource();
        }

        public void Start()
        {
            task = CheckNetworkAsync(tokenSrc.Token);
        }

        public async Task<bool> Wait()
        {
            // Resumes on the caller's context, so a UI caller continues on its own thread.
            await task.ConfigureAwait(true);

            if (task.IsCanceled || !checker.HasInternetConnection)
            {
                return false;
            }

            // After the domain loop, true means the current domain answered its health check.
            return domainsManager.HasDomains();
        }

        public void Cancel()
        {
            // Cancels only while the check is still running and has not been cancelled already.
            if (task != null && !task.IsCompleted && !task.IsCanceled && !task.IsFaulted && !tokenSrc.IsCancellationRequested)
            {
                tokenSrc.Cancel();
            }
        }

        private async Task CheckNetworkAsync(CancellationToken token)
        {
            // Wait until 30 seconds
            for (var i = 0; i < 300; ++i)
            {
                if (checker.HasInternetConnection || token.IsCancellationRequested)
                {
                    break;
                }

                await Task.Delay(100);
            }

            // Tested again because the loop may have ended on timeout or cancellation instead of
            // on a connection.
            if (checker.HasInternetConnection && !token.IsCancellationRequested)
            {
                SendEvent(NetworkInitializerEvent.HasNetworkConnection);

                // If no DNS service can be obtained, the domain checks are skipped entirely.
                if (await CheckDNS())
                {
                    await StartCheckDomains();
                }
                else
                {
                    SendEvent(NetworkInitializerEvent.DNSUnavailable);
                }
            }
            else
            {
                SendEvent(NetworkInitializerEvent.InternetUnavailable);
            }
        }

        private async Task<bool> CheckDNS()
        {
            var ip = await DnsProvider.GetInstance().GetDNS();

            return ip != null;
        }

        private async Task StartCheckDomains()
        {
            await CheckDomains();

            if (domainsManager.HasDomains())
            {
                // Some domains were banned as blocked, but a live one remains, so this is only a
                // warning.
                if (domainsManager.HasBlockedDomains())
                {
                    SendEvent(NetworkInitializerEvent.HasBlockedDomains);
                }
            }
            else
            {
                SendEvent(NetworkInitializerEvent.ApiServersBlocked);
            }
        }

        private async Task CheckDomains()
        {
            // One client is reused for every attempt in the loop.
            var client = new GeoClient();

            // Stops at the first ALIVE answer. Otherwise it bans the current domain with the
            // status it got and tries again while HasDomains still holds.
            while (domainsManager.HasDomains())
            {
                var status = await HealthCheck(client);

                if (status == DomainStatus.ALIVE)
                {
                    break;
                }

                domainsManager.BanCurrentDomain(status);
            }
        }

        private async Task<DomainStatus> HealthCheck(GeoClient client)
        {
            try
            {
                var res = await client.GetGeoIpAsync();

                if (res.Exception != null)
                {
                    // Only the exact chain WebException, then IOException, then SocketException
                    // with Winsock code 10054 (connection reset) counts as BLOCKED.
                    if (res.Exception.InnerException is System.Net.WebException webEx && webEx.InnerException is System.IO.IOException ioEx && ioEx.InnerException is System.Net.Sockets.SocketException sockEx)
                    {
                        if (sockEx.ErrorCode == 10054) return DomainStatus.BLOCKED;
                    }
                }

                // Every other failure, including a non-matching exception, is turned into DEAD
                // through the catch below.
                if (!res.IsSuccess)
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                return DomainStatus.DEAD;
            }

            return DomainStatus.ALIVE;
        }

        private void SendEvent(NetworkInitializerEvent e)
        {
            // If the connection dropped in the meantime, whatever event was requested is reported
            // as InternetUnavailable instead.
            if (!checker.HasInternetConnection)
            {
                e = NetworkInitializerEvent.InternetUnavailable;
            }

            // Dispatcher.Invoke is synchronous, so handlers run on the dispatcher thread while the
            // check waits for them to finish.
            AppDispatcher?.Invoke(() => NetworkEvent?.Invoke(e));
        }
    }
}
