/*
 * Keeps a background-thread view of internet reachability. NetworkCheckerLoop combines the WinINet
 * connected-state call with parallel probes, either HEAD requests to configured URLs or pings to
 * configured domains resolved through the DnsService. It publishes the result in
 * HasInternetConnection and the NetworkAvailability event, and one successful probe is enough to
 * count as online. Between checks the loop sleeps in 50 ms steps until the configured interval
 * passes, CheckImmediate asks for a new check, or Stop is called. Resolved addresses are cached
 * per domain until their DNS TTL expires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using SELRIZA.Configuration;
using SELRIZA.DnsService;
using SELRIZA.DnsService.Services;
using SELRIZA.LoggingService;

namespace SELRIZA.ApiClient.Manager
{
    internal class NetworkStatusChecker
    {
        /// <summary>
        /// Windows API that reports whether the system has any connection; the description flags
        /// are discarded.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        public bool HasInternetConnection { get; private set; } = false;

        /// <summary>
        /// Set after a check finds internet, and also by Stop. Reset when a check fails or when
        /// CheckImmediate asks for a fresh result, so a thread waiting on it blocks until
        /// connectivity is confirmed.
        /// </summary>
        public ManualResetEvent NetworkAvailability { get; private set; }

        private readonly Thread thread;

        /// <summary>
        /// These flags are written by callers and read by the loop thread, hence volatile.
        /// </summary>
        private volatile bool stopLoop = false;
        private volatile bool checkRequested = false;
        private volatile bool networkCheckingAllowed = true;
        private volatile bool networkCheckingInProgress = false;

        /// <summary>
        /// Guards cancelSource, which exists only while a check runs, so Stop can cancel it without
        /// racing the loop.
        /// </summary>
        private object lockRequest = new object();
        private CancellationTokenSource cancelSource;

        /// <summary>
        /// Lets only one caller at a time create, reset or use the DNS service. It is a
        /// SemaphoreSlim because it is awaited inside async code.
        /// </summary>
        private SemaphoreSlim dnsSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Obtained lazily on the first resolve; ResetDns clears it, so the next resolve fetches a
        /// new one from DnsProvider.
        /// </summary>
        private IDnsService dns = null;

        // Для предотвращения множественных разрешени DNS
        private readonly Dictionary<string, IPRecord> ipRecords = new Dictionary<string, IPRecord>();
        /// <summary>
        /// Guards ipRecords, since several ping tasks resolve domains at the same time.
        /// </summary>
        private object lockIpRecords = new object();


        public NetworkStatusChecker()
        {
            NetworkAvailability = new ManualResetEvent(false);
            // Created but not started; Start runs it and may be called only once.
            thread = new Thread(NetworkCheckerLoop);
        }

        public void ResetDns()
        {
            try
            {
                dnsSemaphore.Wait();

                dns = null;
            }
            finally
            {
                dnsSemaphore.Release();
            }
        }

        public void Start() => thread.Start();

        public void Stop()
        {
            // The order matters. The flag ends both loops, the cancel ends a WaitAny in progress,
            // and the Set releases waiters. The thread then gets 100 ms to exit before being
            // aborted.
            stopLoop = true;

            lock (lockRequest)
            {
                cancelSource?.Cancel();
            }

            NetworkAvailability.Set();

            if (!thread.Join(100))
            {
                thread.Abort();
            }
        }

        public void CheckImmediate()
        {
            // Waiters block again until the new check finishes, and the flag ends the loop's sleep
            // within about 50 ms.
            NetworkAvailability.Reset();
            checkRequested = true;
        }

        public void DisableNetworkChecking()
        {
            networkCheckingAllowed = false;
        }

        public void EnableNetworkChecking()
        {
            networkCheckingAllowed = true;
        }

        public async Task WaitForActiveChecking()
        {
            // Polls every 100 ms and returns at once when no check is running or the checker is
            // stopping.
            while (networkCheckingInProgress && !stopLoop)
            {
                await Task.Delay(100).ConfigureAwait(false);
            }
        }

        private void NetworkCheckerLoop()
        {
            var logger = LoggerService.GetInstance();

            while (!stopLoop)
            {
                // While checking is disabled the loop idles, and HasInternetConnection keeps its
                // last value.
                if (!networkCheckingAllowed)
                {
                    Thread.Sleep(50);
                    continue;
                }

                // The deadline is fixed before the check, so the interval counts from its start.
                // With a 10-second interval and a check taking 3 seconds, the loop then waits
                // about 7 seconds.
                var timeout = DateTimeOffset.Now.ToUnixTimeMilliseconds() + SelrizaConfig.NetworkCheckInterval * 1000;

                try
                {
                    // networkCheckingInProgress brackets only the check itself, which
                    // WaitForActiveChecking polls.
                    networkCheckingInProgress = true;

                    HasInternetConnection = IsInternetAvailable();
                }
                finally
                {
                    networkCheckingInProgress = false;
                    checkRequested = false;
                }

                if (HasInternetConnection)
                {
                    NetworkAvailability.Set();
                    logger.FlushNetworkErrors();
                }
                else
                {
                    // Not reset while stopping, so the Set done by Stop stays in effect for any
                    // waiter.
                    if (!stopLoop)
                    {
                        NetworkAvailability.Reset();
                    }

                    logger.ClearNetworkErrors();
                }

                // Wait till next check
                var current = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                // Ends on whichever comes first: a check request, a stop, or the deadline.
                while (!checkRequested && !stopLoop && current < timeout)
                {
                    Thread.Sleep(50);

                    current = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                }
            }
        }

        private bool IsInternetAvailable()
        {
            // The probes run only when WinINet already reports a connection.
            return InternetGetConnectedState(out _, 0) && CheckForInternetConnection();
        }

        private bool CheckForInternetConnection()
        {
            lock (lockRequest)
            {
                // A fresh token source for each check, published under the lock so Stop can cancel
                // it.
                cancelSource = new CancellationTokenSource();
            }

            var tasks = new List<Task<bool>>();

            try
            {
                // Chooses between pinging domains and sending HEAD requests to URLs; both kinds of
                // probe run in parallel.
                if (SelrizaConfig.UsePingForNetworkChecking)
                {
                    foreach (var domain in UrlsConfig.CheckDomains)
                    {
                        var task = CreatePingDomainTask(domain);

                        tasks.Add(task);
                    }
                }
                else
                {
                    foreach (var url in UrlsConfig.CheckUrls)
                    {
                        var task = CreateCheckUrlTask(url);

                        tasks.Add(task);
                    }
                }

                while (tasks.Count > 0)
                {
                    // Waits for the first probe to finish. A true result returns at once, leaving
                    // the rest running. A false result is removed and the others are awaited, and
                    // a list that empties gives false. Cancellation throws and is caught below.
                    var index = Task.WaitAny(tasks.ToArray(), cancelSource.Token);

                    if (tasks[index].Result)
                    {
                        return true;
                    }

                    if (cancelSource.IsCancellationRequested)
                    {
                        break;
                    }

                    tasks.RemoveAt(index);
                }

                return false;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            finally
            {
                // Cleared so a later Stop cancels only a check that is still running.
                lock (lockRequest)
                {
                    cancelSource = null;
                }
            }
        }

        private async Task<bool> CreateCheckUrlTask(string url)
        {
            // A new client for each probe, with a timeout of NetworkCheckTimeout seconds.
            using var client = new HttpClient
            {
                Timeout = TimeSpan.FromSeconds(SelrizaConfig.NetworkCheckTimeout)
            };


            using var message = new HttpRequestMessage
            {
                RequestUri = new Uri(url),
                Method = HttpMethod.Head
            };

            message.Headers.UserAgent.ParseAdd(SelrizaConfig.NetworkCheckUserAgent);

            // The first configured URL is always requested over HTTP/1.0.
            if (url == UrlsConfig.CheckUrls[0])
            {
                message.Version = new Version(1, 0);
            }

            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            try
            {
                // Any response, whatever its status code, counts as reachable; only exceptions
                // such as timeout, name failure or cancellation give false.
                using var response = await client.SendAsync(message, cancelSource.Token);
                return true;
            }
            catch
            {
                // No log here. So constant write errors to logs
                return false;
            }
            finally
            {
                var time = DateTimeOffset.Now.ToUnixTimeMilliseconds() - startTime;

                // Prints the elapsed milliseconds, whether the probe succeeded or not.
                Console.WriteLine($"{url} timeout: {time}");
            }
        }

        private async Task<bool> CreatePingDomainTask(string domain)
        {
            var ipAddress = await GetIpAddress(domain);

            // An address that cannot be resolved counts as a failed probe.
            if (ipAddress == null)
            {
                return false;
            }

            using var ping = new Ping();
            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            try
            {
                // The timeout is given in milliseconds, so NetworkCheckTimeout is multiplied by
                // 1000; only IPStatus.Success counts.
                var reply = await ping.SendPingAsync(ipAddress, SelrizaConfig.NetworkCheckTimeout * 1000);
                var status = reply.Status;

                return status == IPStatus.Success;
            }
            catch
            {
                // No log here. So constant write errors to logs
                return false;
            }
            finally
            {
                var time = DateTimeOffset.Now.ToUnixTimeMilliseconds() - startTime;

                Console.WriteLine($"{domain} ping: {time}");
            }
        }

        private async Task<IPAddress> GetIpAddress(string domain)
        {
            try
            {
                lock (lockIpRecords)
                {
                    // A cached entry is used only while its ExpiresAt, in Unix seconds, is still
                    // in the future.
                    if (ipRecords.ContainsKey(domain) && ipRecords[domain].ExpiresAt > DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                    {
                        return ipRecords[domain].Ip;
                    }
                }

                IEnumerable<DNSRecord> dnsRecords;
                try
                {
                    // Held across the lazy creation of the DNS service and the resolve, so
                    // concurrent pings never create two services. It is released in finally, even
                    // on the early null return.
                    await dnsSemaphore.WaitAsync();

                    if (dns == null)
                    {
                        dns = await DnsProvider.GetInstance().GetDNS();
                    }

                    dnsRecords = await dns.Resolve(domain);

                    if (dnsRecords.Count() == 0)
                    {
                        return null;
                    }
                }
                finally
                {
                    dnsSemaphore.Release();
                }

                // Only the first record is used; an address that fails to parse throws and ends in
                // the catch below.
                var dnsRecord = dnsRecords.First();
                var ip = IPAddress.Parse(dnsRecord.Address);

                var ipRecord = new IPRecord
                {
                    Ip = ip,
                    ExpiresAt = dnsRecord.TTL + DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                };

                lock (lockIpRecords)
                {
                    // Overwrites an expired entry, or one written by a parallel task that resolved
                    // the same domain.
                    if (ipRecords.ContainsKey(domain))
                    {
                        ipRecords[domain] = ipRecord;
                    }
                    else
                    {
                        ipRecords.Add(domain, ipRecord);
                    }
                }

                return ip;
            }
            catch
            {
                // Any failure yields null, so the ping probe reports failure instead of throwing.
                return null;
            }
        }
    }
}
