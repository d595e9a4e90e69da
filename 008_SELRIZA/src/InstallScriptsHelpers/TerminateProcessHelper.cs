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
            HelperServiceClientLight client = new HelperServiceClientLight();
            if (client.Connect())
            {
                client.TerminateProgramInstance();
                client.Disconnect();
            }
            List<Process> processes = new List<Process>();
            for (int _ = 0; _ < 10; _++)
            {
                GetSelrizaProcesses(processes);
                if (processes.Count() == 0)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            foreach (Process process in processes)
            {
                process.Kill();
            }
        }

        private static void GetSelrizaProcesses(List<Process> processes)
        {
            processes.Clear();
            foreach (var p in Process.GetProcessesByName("SELRIZA"))
            {
                if (p.MainModule.FileVersionInfo.InternalName != "setup")
                {
                    processes.Add(p);
                }
            }
        }
    }
}
