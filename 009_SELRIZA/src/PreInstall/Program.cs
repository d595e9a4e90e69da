/*
 * Runs before install unless /uninstall is passed: it closes running instances, then makes sure
 * the registry holds a valid machine GUID and the ad campaign id built into the resources. On
 * uninstall it does nothing.
 */
using Microsoft.Win32;
using System;
using SELRIZA.InstallScriptsHelpers;

namespace SELRIZA.PreInstall
{
    class Program
    {
        static void Main(string[] args)
        {
            if (!ScriptArgsHelper.IsUninstall(args))
            {
                TerminateProcessHelper.TerminateSelriza();

                //check if machineguid and adcampaignid valid, if not - install

                using (var swKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Lanvitor Limited"))
                {
                    // CreateSubKey opens the key if it exists and creates it otherwise.
                    using (var regKey = swKey.CreateSubKey("Cryptography"))
                    {
                        var machineGuid = regKey?.GetValue("MachineGuid")?.ToString();
                        try
                        {
                            // Missing and empty values take the same path as a malformed one; for
                            // example "abc" fails Guid.Parse and is replaced by a fresh GUID.
                            if (string.IsNullOrEmpty(machineGuid))
                            {
                                throw new FormatException();
                            }
                            Guid.Parse(machineGuid);
                        }
                        catch (FormatException)
                        {
                            var newGuid = Guid.NewGuid();
                            regKey?.SetValue("MachineGuid", newGuid.ToString());
                        }
                    }

                    using (var regkey = swKey.CreateSubKey(@"selriZa"))
                    {
                        var adCampaignId = regkey?.GetValue("AdCampaignId")?.ToString();
                        var adCampaignIdValue = Properties.Resources.AdCampaignId;
                        // Written only when the stored value differs, including when none is
                        // stored yet.
                        if (adCampaignId != adCampaignIdValue)
                        {
                            regkey?.SetValue("AdCampaignId", adCampaignIdValue);
                        }
                    }
                }
            }

        }
    }
}
