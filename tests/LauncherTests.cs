/*
 * Runs the built launcher under mono from a fresh temp folder. Beside it sits a shell script named
 * SELRIZA.exe that appends a line to a marker file each time it starts. The test runs the launcher
 * once with no arguments and once with -ignore-check, then expects exactly two starts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace SELRIZA.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so this test never runs in
    /// parallel with others in "SELRIZA processes".
    /// </summary>
    [Collection("SELRIZA processes")]
    public class LauncherTests
    {
        [Fact]
        public void Launcher_StartsSelrizaFromItsOwnFolder_AlsoWithIgnoreCheck()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var launcher = Path.Combine(folder, "SELRIZA.Launcher.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SELRIZA.Launcher.exe"), launcher);
            var marker = Path.Combine(folder, "started");
            // SELRIZA.exe here is a script that notes each start.
            File.WriteAllText(Path.Combine(folder, "SELRIZA.exe"), $"#!/bin/sh\necho started >> {marker}\n");
            // Without the execute bit the script could not be started; this step relies on chmod
            // and sh being present.
            Process.Start("chmod", $"+x {folder}/SELRIZA.exe").WaitForExit();

            RunLauncher(launcher, "");
            RunLauncher(launcher, "-ignore-check");

            // The launcher may exit before the script has written its line, so this polls up to 50
            // × 100 ms, about 5 s, for two lines.
            for (var i = 0; i < 50 && !(File.Exists(marker) && File.ReadAllLines(marker).Length == 2); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(2, File.ReadAllLines(marker).Length);
        }

        private static void RunLauncher(string launcher, string args)
        {
            using (var process = Process.Start(new ProcessStartInfo("mono", $"{launcher} {args}") { UseShellExecute = false }))
            {
                process.WaitForExit();
                // Each run must exit with code 0, with or without -ignore-check.
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
