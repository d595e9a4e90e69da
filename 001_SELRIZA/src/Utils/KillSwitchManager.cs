/*
 * Maintains a firewall block that turns on when the network address changes while a watched
 * connection is alive. KillSwitchOn allows the API address and local DNS servers, records the
 * current network name and arms the watcher; KillSwitchOff disarms it and disables the firewall
 * rule. OnNetworkAddressChanged, subscribed in the constructor, acts only when armed, alive and
 * IsWifiChanged reports no change of network. It then disarms itself and either prompts the user
 * to reconnect or enables blocking and shows a kill switch notice. UI reactions come from the
 * caller through the public Action fields.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Threading.Tasks;
using Microsoft.WindowsAPICodePack.Net;
using Notifications.Wpf;
using SELRIZA.ApiClient;
using SELRIZA.Localization;
using SELRIZA.Logger;
using SELRIZA.Models;
using SELRIZA.Utils.Firewall;

#endregion

namespace SELRIZA.Utils
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class KillSwitchManager
    {
        private readonly FirewallManager _fw = new FirewallManager();

        private string CurrentIp = null;

        public KillSwitchManager()
        {
            // If the firewall rule already exists when the manager is created, it is disabled so
            // the network starts unblocked.
            if (_fw.RuleExists())
            {
                AllowNetwork();
            }

            // Every address change on any adapter calls the handler, whether or not the watcher is
            // armed.
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
        }


        /// <summary>
        /// Addresses are allowed before the rule is switched on, so the API and DNS servers are in
        /// the list when blocking starts.
        /// </summary>
        public void EnableBlocking()
        {
            AllowAddresses();

            _fw.Enable();
        }

        public Action ReconnectAction = null;
        public Action ChangeLocationAction = null;
        public Action DisableVPNAction = null;
        public Action UpdateNetworkStatusAction = null;

        public Action AddressChangedAction = null;

        /// <summary>
        /// Swaps the allowed server address: the previous CurrentIp is denied before the new one is
        /// allowed. On the first call CurrentIp is still null.
        /// </summary>
        public void SetCurrentAddress(string address)
        {
            _fw.DenyAddress(CurrentIp);
            _fw.AllowAddress(address);

            CurrentIp = address;
        }

        /// <summary>
        /// Allows the API address and each DNS server found on active adapters.
        /// </summary>
        private void AllowAddresses()
        {
            _fw.AllowAddress(Client.ApiIP);
            foreach (var dnsAddress in GetDnsAddresses())
            {
                _fw.AllowAddress(dnsAddress);
            }
        }

        /// <summary>
        /// Set by KillSwitchOn and cleared after one trigger, so later address changes are ignored
        /// until KillSwitchOn runs again.
        /// </summary>
        private bool _alive = false;

        public void KillSwitchOn()
        {
            AllowAddresses();

            // The network name is captured now so IsWifiChanged can compare later address changes
            // against it.
            StoreSSID();

            _alive = true;
            EnableWatcher();

            Console.WriteLine("Kill Switch On");
        }

        public void KillSwitchOff()
        {
            DisableWatcher();
            AllowNetwork();
        }

        /// <summary>
        /// Separate from _alive: KillSwitchOff clears only this flag, while a trigger clears both.
        /// </summary>
        private bool _enabled = false;

        public void EnableWatcher()
        {
            _enabled = true;
        }

        public void DisableWatcher()
        {
            _enabled = false;
        }

        public void AllowNetwork()
        {
            _fw.Disable();
        }

        public void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            // This status update runs before the guard, so it happens even when the watcher is
            // off.
            if (!AppConfig.Current.NetworkAvailable)
            {
                UpdateNetworkStatusAction?.Invoke();
            }

            // IsWifiChanged is evaluated last, only when armed and alive, and it also updates the
            // stored name; moving to another network is treated as a normal change, not a lost
            // connection.
            if (!_enabled || !_alive || IsWifiChanged())
            {
                return;
            }

            // Disarmed before any callback runs, so address events raised while handling this one
            // return at the guard.
            DisableWatcher();
            _alive = false;

            AddressChangedAction.Invoke();

            // Without the kill switch setting the network stays open and the user is offered a
            // reconnect instead.
            if (!AppConfig.Current.IsKillSwitch)
            {
                LoggerFacade.Log("Connection lost.");
                App.ShowMessage(Resources.ErrorTitle, Resources.ConnectionLost, null, DisableVPNAction, Resources.ReconnectContent, ReconnectAction);
                return;
            }


            var notificationManager = new NotificationManager();

            notificationManager.Show
            (
                new NotificationContent
                {
                    Title = Resources.WarningTitle,
                    Message = Resources.KillSwitchTriggered,
                    Type = NotificationType.Error
                }, 
                "", 
                default, 
                null, 
                null
            );

            // The rule is enabled directly rather than through EnableBlocking, so the allowed list
            // is not rebuilt from the changed network.
            _fw?.Enable();
            ShowKillSwitchMessage(Resources.KillSwitchTriggered);
        }

        public void ShowKillSwitchMessage(string reasonText)
        {
            // The message is shown from a pool thread, so the handler returns without waiting on
            // it.
            Task.Run(() =>
            {
                App.ShowKillSwitchMessage(
                    Resources.WarningTitle, string.Join(" ", reasonText, Resources.NetworkBlocked),
                    Resources.ReconnectContent, ReconnectAction,
                    Resources.ChangeLocationButtonContent, ChangeLocationAction,
                    Resources.DisableVPNButtonContent, DisableVPNAction);
            });
        }


        /// <summary>
        /// Collects DNS servers of wired and wireless adapters that are up, have a gateway and hold
        /// an IPv4 address; duplicates are kept, and an adapter with two qualifying IPv4 addresses
        /// adds its DNS list twice.
        /// </summary>
        private List<string> GetDnsAddresses()
        {
            var dnsAddresses = new List<string>();

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var netI in adapters
                .Where(netI => netI.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                               netI.NetworkInterfaceType == NetworkInterfaceType.Ethernet))
            {
                if (netI.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (var addr in netI.GetIPProperties().UnicastAddresses
                        .Where(x => netI.GetIPProperties().GatewayAddresses.Count > 0))
                    {
                        if (addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            // An address whose preferred lifetime is the maximum uint value is
                            // skipped and adds no DNS servers.
                            if (addr.AddressPreferredLifetime == 0xffffffff)
                                continue;

                            foreach (var dnsAddr in netI.GetIPProperties().DnsAddresses)
                            {
                                dnsAddresses.Add(dnsAddr.ToString());
                            }
                        }
                    }
                }
            }

            return dnsAddresses;
        }


        private string _ssid = null;

        /// <summary>
        /// Takes the first connected network not named selriZaConnection. If there is none, the
        /// previous value is kept.
        /// </summary>
        private void StoreSSID()
        {
            var networks = NetworkListManager.GetNetworks(NetworkConnectivityLevels.Connected);
            foreach (var ssid in networks)
            {
                if (ssid.IsConnected)
                {
                    if (ssid.Name == "selriZaConnection")
                        continue;

                    _ssid = ssid.Name;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false when a connected network, other than the named one it skips, matches the
        /// stored name; otherwise stores the name seen and returns true. With none connected, a
        /// stored name is cleared and true is returned, or false if none was stored. Errors count
        /// as no change. Example: stored "Home", connected "Cafe" gives true and stores "Cafe"; the
        /// next call with "Cafe" gives false.
        /// </summary>
        private bool IsWifiChanged()
        {
            try
            {
                var networks = NetworkListManager.GetNetworks(NetworkConnectivityLevels.Connected);

                var changeDetected = false;
                foreach (var ssid in networks)
                {
                    if (ssid.IsConnected)
                    {
                        if (ssid.Name == "selriZaConnection")
                            continue;

                        if (!string.IsNullOrEmpty(_ssid) && _ssid == ssid.Name)
                        {
                            return false;
                        }

                        _ssid = ssid.Name;
                        changeDetected = true;
                    }
                }

                if (changeDetected) return true;
                if (string.IsNullOrEmpty(_ssid)) return false;
                _ssid = null;
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
