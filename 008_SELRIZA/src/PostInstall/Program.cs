/*
 * Runs with the install scripts. With an /uninstall argument it only closes the running
 * application; otherwise it increments a per-machine install counter kept in the registry.
 */
using Microsoft.Win32;
using System;
using SELRIZA.InstallScriptsHelpers;

namespace SELRIZA.PostInstall
{
    class Program
    {
        static void Main(string[] args)
        {
            //Check for uninstall call
            if (ScriptArgsHelper.IsUninstall(args))
            {
                TerminateProcessHelper.TerminateSelriza();
                return;
            }

            //Usual installation
            using (RegistryKey localMachine = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Lanvitor Limited"))
            using (RegistryKey appKey = localMachine.CreateSubKey("selriZa"))
            {
                //Number of installs on this machine
                int installCount;
                try
                {
                    // A missing value reads as "0". Stored text "5" is saved as 6 after the
                    // increment, while "abc" (FormatException) or "-3" (the OverflowException
                    // thrown below) resets the count, so 1 is saved.
                    installCount = Convert.ToInt32(appKey?.GetValue("Installs")?.ToString() ?? "0");
                    if (installCount < 0)
                        throw new System.OverflowException();
                }
                catch (System.SystemException) //format or overflow
                {
                    installCount = 0;
                }
                installCount++;

                //Update number of installations
                appKey?.SetValue("Installs", installCount);
            }
        }
    }
}
