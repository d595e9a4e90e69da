using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace SELRIZA.Launcher
{
    class SELRIZALauncher
    {
        static void Main(string[] args)
        {
            var processes = Process.GetProcessesByName("SELRIZA");

            var dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Skipped entirely when any argument is exactly "-ignore-check", so the launch always
            // happens. Only a running SELRIZA.exe whose path is exactly this folder's copy
            // counts; a case-different path is not a match, nor is a process whose module can't
            // be read (exited, elevated or of another bitness).
            if (args.All(arg => arg != "-ignore-check") && processes.Any(process =>
            {
                try
                {
                    return process?.MainModule?.FileName == dir + "\\SELRIZA.exe";
                }
                catch (Exception ex) when (ex is System.ComponentModel.Win32Exception || ex is InvalidOperationException)
                {
                    return false;
                }
            }))
            {
                Console.WriteLine(dir + "\\SELRIZA.exe");
            }
            else
            {
                ProcessStartInfo proc_start_info = new ProcessStartInfo
                {
                    FileName = dir + "\\SELRIZA.exe"
                };

                try
                {
                    // Only Win32Exception is caught and printed.
                    Process.Start(proc_start_info);
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }
    }
}
