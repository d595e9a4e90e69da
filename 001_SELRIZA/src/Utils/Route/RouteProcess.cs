/*
 * Wraps one run of route.exe with no window. The process disposes itself from its own Exited
 * handler, which only fires because EnableRaisingEvents is set.
 */
using System;
using System.Diagnostics;

namespace SELRIZA.Utils.Route
{
    public class RouteProcess
    {
        private const string _routeExe = @"c:\windows\system32\route.exe";

        private readonly Process _prc;

        public RouteProcess(string args)
        {
            _prc = new Process();
            _prc.StartInfo.CreateNoWindow = true;
            _prc.StartInfo.UseShellExecute = false;
            _prc.StartInfo.FileName = _routeExe;
            _prc.StartInfo.Arguments = args;
            _prc.EnableRaisingEvents = true;
            _prc.Exited += OnExit;
        }

        public void OnExit(object sender, EventArgs e)
        {
            _prc?.Dispose();
        }

        /// <summary>
        /// Returns Process.Start's result. The caller never waits for route.exe to finish.
        /// </summary>
        public bool Start()
        {
            return _prc.Start();
        }
    }
}
