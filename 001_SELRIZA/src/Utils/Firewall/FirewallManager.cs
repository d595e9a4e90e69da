using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;

namespace SELRIZA.Utils.Firewall
{
	internal class IPAddressComparer : IComparer<IPAddress>
	{
		public int Compare(IPAddress x, IPAddress y)
		{
			// Null compares equal to anything, so Sort does not throw on null entries.
			if (x == null || y == null)
				return 0;
			return x.CompareTo(y);
		}
	}

	/// <summary>
	/// This class manages the windows firewall. It should not be used for selriZa only for the ultimate KillSwitch.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class FirewallManager
	{
		private const string RuleName = "selriZa KillSwitch";
		private const string RuleDescription = "Used to block all internet access except selriZa services.";
		private const string TotalBlockerName = "Total network blocker";
		private const string TotalBlockerDescription = "Used to block all internet access.";

		private readonly INetFwPolicy2 FirewallPolicy;
		private bool _enabled = false;

		private List<IPAddress> _addresses = new List<IPAddress>();

		public FirewallManager()
		{
			FirewallPolicy = (INetFwPolicy2)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
		}

		/// <summary>
		/// Creates a rule for exclusion of this address.
		/// </summary>
		/// <param name="address">A valid IPV4 network address to allow access to.</param>
		public void AllowAddress(string address)
		{
			if (!IPAddress.IsValid(address))
				return;
			var address_ = new IPAddress()
			{
				Address = address
			};
			if (!_addresses.Contains(address_))
			{
				_addresses.Add(address_);
				// The list must stay sorted, because BuildAddresses assumes ascending order to
				// produce non-overlapping ranges.
				_addresses.Sort(new IPAddressComparer());
			}
			// While enabled, every change rebuilds the rule right away.
			if (_enabled)
				Enable();
		}

		/// <summary>
		/// Removes a rule for exclusion of this address.
		/// </summary>
		/// <param name="address">A valid IPV4 network address to deny access to.</param>
		public void DenyAddress(string address)
		{
			if (string.IsNullOrEmpty(address))
				return;
			var address_ = new IPAddress()
			{
				Address = address
			};
			if (_addresses.Contains(address_))
				_addresses.Remove(address_);
			if (_enabled)
				Enable();
		}

		public bool RuleExists()
		{
			return FindRule(RuleName) > -1;
		}

		public void BlockNetwork()
		{
			INetFwRule block_everything = CreateBlockEverythingRule();
			FirewallPolicy.Rules.Add(block_everything);
		}

		public void DeleteBlocker()
		{
			FirewallPolicy.Rules.Remove(TotalBlockerName);
		}

		public void Enable()
		{
			var blockerRuleWasEnabled = false;
			// The blocker is added before the old rule is removed, so traffic is never unfiltered
			// while the rule is swapped.
			if (RuleExists()) // Block network temporarily
			{
				BlockNetwork();
				blockerRuleWasEnabled = true;
				FirewallPolicy.Rules.Remove(RuleName);
			}
			INetFwRule firewallRule = CreateFirewallRule();
			FirewallPolicy.Rules.Add(firewallRule);
			// The blocker is removed by name, only after the new rule is in place.
			if (blockerRuleWasEnabled) // Delete temp policy.
				DeleteBlocker();
			_enabled = true;
		}

		public void Disable()
		{
			FirewallPolicy.Rules.Remove(RuleName);
			_enabled = false;
		}

		/// <summary>
		/// Creates a firewall rule with the set addresses.
		/// </summary>
		/// <returns></returns>
		private INetFwRule CreateFirewallRule()
		{
			var addr = BuildAddresses();
			return _CreateFirewallRule(RuleName, RuleDescription, addr);
		}

		/// <summary>
		/// Creates a firewall rule that blocks all network connections.
		/// </summary>
		/// <returns></returns>
		private INetFwRule CreateBlockEverythingRule()
		{
			return _CreateFirewallRule(TotalBlockerName, TotalBlockerDescription, string.Empty);
		}

		/// <summary>
		/// Creates a firewall rule.
		/// </summary>
		/// <param name="name">Name of the rule.</param>
		/// <param name="description">Description of the rule.</param>
		/// <param name="addresses">Optionally addresses to include/exclude.</param>
		/// <returns></returns>
		private INetFwRule _CreateFirewallRule(string name, string description, string addresses)
		{
			INetFwRule firewallRule = (INetFwRule)Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FWRule"));
			firewallRule.Action = NET_FW_ACTION_.NET_FW_ACTION_BLOCK;
			firewallRule.Description = description;
			firewallRule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT;
			firewallRule.Enabled = true;
			firewallRule.InterfaceTypes = "All";
			firewallRule.Name = name;
			// Without remote addresses, the block rule applies to every destination.
			if (!String.IsNullOrEmpty(addresses))
			{
				firewallRule.RemoteAddresses = addresses;
			}
			return firewallRule;
		}

		/// <summary>
		/// Adds up all the indivdiual rules into one big one.
		/// </summary>
		/// <returns></returns>
		private string BuildAddresses()
		{
			List<IPAddress[]> lst = new List<IPAddress[]>();

			var previous = new IPAddress("1.1.1.1");
			foreach (var item in _addresses)
			{
				var left = item.PrevAddress;
				var right = item.NextAddress;
				// An address lacking either neighbour is not carved out, so it stays inside a
				// blocked range.
				if (right != null && left != null)
				{
					// This skips an empty range when an allowed address sits exactly at the
					// current range start.
					if (previous != item)
						lst.Add(new IPAddress[2] { previous, left });
					previous = right;
				}
			}
			if (lst.Count > 0)
				lst.Add(new IPAddress[2] { previous, new IPAddress("255.255.255.254") });

			StringBuilder sb = new StringBuilder();
			foreach (var item in lst)
			{
				if (sb.Length > 0)
					sb.Append(",");
				sb.Append(item[0].Address);
				sb.Append("-");
				sb.Append(item[1].Address);
			}
			return sb.ToString();
		}

		public int FindRule(string name)
		{
			int i = 0;
			foreach (object rule in FirewallPolicy.Rules)
			{
				// This is a substring match, so any rule whose name contains the given name
				// counts. The index is its position in the enumeration.
				if (((INetFwRule)rule).Name.IndexOf(name) > -1)
					return i;
				i++;
			}
			return -1;
		}

	}
}
