/*
 * Process-wide entry point for network-dependent calls. The singleton owns one
 * NetworkStatusChecker, whose thread starts with the manager, the NetworkInitializer built on it,
 * and every BackgroundRunner it hands out. All TryOnceAsync overloads funnel into the
 * three-argument form, which waits for the initializer. When internet or API domains are missing,
 * it returns a TOut built from an exception instead of calling the function. The
 * RunWithBlockingNetworkChecking methods pause the checker around a call and then request a fresh
 * check.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace SELRIZA.ApiClient.Manager
{
    public class NetworkManager
    {
        static NetworkManager instance;
        static readonly object instanceLock = new object();

        readonly NetworkStatusChecker checker;
        readonly NetworkInitializer initializer;

        /// <summary>
        /// Holds every runner made by TryUntilSuccess, so Stop can stop and join them.
        /// </summary>
        private readonly List<BackgroundRunner> runners;

        /// <summary>
        /// Lazy singleton, created under a lock so that concurrent first calls share one instance
        /// and its checker thread.
        /// </summary>
        public static NetworkManager Current
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        instance = new NetworkManager();
                    }
                }

                return instance;
            }
        }

        public bool HasInternetConnection => checker.HasInternetConnection;
        public NetworkInitializer Initializer => initializer;

        private NetworkManager()
        {
            checker = new NetworkStatusChecker();
            initializer = new NetworkInitializer(checker);
            runners = new List<BackgroundRunner>();

            // The checker thread starts here, so the first read of Current begins background
            // checking.
            checker.Start();
        }

        public void Stop()
        {
            // Runners are signalled first and joined last. In between, the checker stops and sets
            // NetworkAvailability, releasing any thread waiting on it, and the initializer is
            // cancelled.
            foreach (var runner in runners)
            {
                runner.Stop();
            }

            checker.Stop();
            initializer.Cancel();

            foreach (var runner in runners)
            {
                runner.Join();
            }
        }

        /// <summary>
        /// Resets the DNS service used by network checks
        /// </summary>
        public void ResetDns()
        {
            checker.ResetDns();
        }

        public async Task<TOut> TryOnceAsync<TOut>(Func<Task<TOut>> func)
        {
            // Wraps the function so it ignores an extra argument, which is passed as null.
            return await TryOnceAsync<object, TOut>(async (object arg) =>
            {
                return await func();
            }, null);
        }

        public async Task<TOut> TryOnceAsync<TIn, TOut>(Func<TIn, Task<TOut>> func, TIn arg)
        {
            return await TryOnceAsync<TIn, object, TOut>(async (arg1, arg2) =>
            {
                return await func(arg1);
            }, arg, null);
        }

        public async Task<TOut> TryOnceAsync<TIn1, TIn2, TOut>(Func<TIn1, TIn2, Task<TOut>> func, TIn1 arg1, TIn2 arg2)
        {
            // Awaits the startup sequence, so Initializer.Start must have been called before any
            // TryOnceAsync.
            var domainsState = await initializer.Wait();

            // Internet is tested first, so "Internet unavailable" wins over "server unavailable"
            // when both apply.
            if (!HasInternetConnection)
            {
                var exception = new Exception("Internet unavailable", new WebException("Internet unavailable"));
                // TOut must have a public constructor taking an Exception, since
                // Activator.CreateInstance passes the exception as its only argument; otherwise
                // the call throws.
                return (TOut)Activator.CreateInstance(typeof(TOut), exception);
            }

            if (!domainsState)
            {
                var exception = new Exception("SELRIZA server unavailable", new WebException("SELRIZA server unavailable"));
                return (TOut)Activator.CreateInstance(typeof(TOut), exception);
            }

            try
            {
                return await func(arg1, arg2);
            }
            catch (TaskCanceledException ex)
            {
                return (TOut)Activator.CreateInstance(typeof(TOut), ex);
            }
        }

        public BackgroundRunner<T> TryUntilSuccess<T>(Func<T, object> func, T arg)
        {
            // Each runner shares the manager's checker, so it sees the same connection state.
            BackgroundRunner<T> br = new BackgroundRunner<T>(checker, func, arg);
            runners.Add(br);

            return br;
        }

        public async Task<TOut> RunWithBlockingNetworkCheckingIfNetworkAvailableAsync<TIn1, TIn2, TOut>(Func<TIn1, TIn2, Task<TOut>> func, TIn1 arg1, TIn2 arg2)
        {
            try
            {
                // Stops new checks from starting, then waits below for any check already running,
                // so func runs while no check is active.
                checker.DisableNetworkChecking();

                // wait for current check complete
                await checker.WaitForActiveChecking().ConfigureAwait(false);

                // Uses the result of the last completed check, which is not refreshed while
                // checking is disabled.
                if (!HasInternetConnection)
                {
                    throw new WebException("Internet unavailable");
                }

                return await func(arg1, arg2).ConfigureAwait(false);
            }
            finally
            {
                // Runs even when func throws: checking is turned back on and a new check is
                // requested at once.
                checker.EnableNetworkChecking();
                checker.CheckImmediate();
            }
        }

        public async Task<TOut> RunWithBlockingNetworkCheckingAsync<TIn, TOut>(Func<TIn, Task<TOut>> func, TIn arg)
        {
            try
            {
                checker.DisableNetworkChecking();

                // wait for current check complete
                await checker.WaitForActiveChecking().ConfigureAwait(false);

                // Unlike the method above, func runs here even when no internet was detected.
                return await func(arg).ConfigureAwait(false);
            }
            finally
            {
                checker.EnableNetworkChecking();
                checker.CheckImmediate();
            }
        }
    }
}
