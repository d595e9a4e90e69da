/*
 * Closes running instances of the application before install. It first sends the helper service a
 * message, then polls up to ten times, a second apart, for processes with the application's name,
 * and kills whichever are still found after the polling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace SELRIZA.InstallScriptsHelpers
{
    public static class TerminateProcessHelper
    {
        public static void TerminateSelriza()
        {
            var client = new HelperServiceClientLight();
            if (client.Connect())
            {
                client.TerminateProgramInstance();
                client.Disconnect();
            }

            var processes = new List<Process>();
            // If none remain at the third check, it breaks after two sleeps; if some remain at all
            // ten checks, the list from the tenth check is killed after one more sleep.
            for (int i = 0; i < 10; i++)
            {
                GetSelrizaProcesses(processes);
                if (processes.Count() == 0)
                    break;

                Thread.Sleep(1000);             //wait 1000ms before next try
            }
            
            foreach (var process in processes)  //then kill what keeps on living
            {
                try
                {
                    process.Kill();
                }
                catch (InvalidOperationException)
                {
                    // It exited on its own after the last check.
                }
            }
        }

        private static void GetSelrizaProcesses(List<Process> processes)
        {
            // Disposes the previous poll's Process objects before refilling the list.
            processes.ForEach(process => process.Dispose());
            processes.Clear();
            var selrizaProcesses = Process.GetProcessesByName("SELRIZA");
            foreach(var process in selrizaProcesses)
            {
                try
                {
                    // Processes whose main module has the internal name setup are left running.
                    if (process.MainModule.FileVersionInfo.InternalName == "setup")
                        continue;
                    else
                        processes.Add(process);
                }
                catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException)
                {
                    // It has exited, or this helper may not read it, so it can't be closed either.
                }
            }
        }
    }
}
