using System;
using System.Collections.Generic;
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
            var result = client.Connect();
            if (result)
            {
                client.TerminateProgramInstance();
                client.Disconnect();
            }

            var processes = new List<Process>();
            for (int i = 0; i < 10; i++)
            {
                GetSelrizaProcesses(processes);
                if (processes.Count() == 0)
                    break;

                Thread.Sleep(1000);             //wait 1000ms before next try
            }
            
            foreach (var process in processes)  //then kill what keeps on living
            {
                process.Kill();
            }
        }

        private static void GetSelrizaProcesses(List<Process> processes)
        {
            processes.Clear();
            var selrizaProcesses = Process.GetProcessesByName("SELRIZA");
            foreach(var process in selrizaProcesses)
            {
                if (process.MainModule.FileVersionInfo.InternalName == "setup")
                    continue;
                else
                    processes.Add(process);
            }
        }
    }
}
