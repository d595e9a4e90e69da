/*
 * Checks the installer page view models by handing them a RecordingContainer that logs every
 * window call as a string and stores the shortcut choices as ints. Each test runs page commands
 * and then compares the whole call log in order. The install test also shows that
 * OptionsViewModel's bool checkboxes reach the container as 1 and 0.
 */
using System.Collections.Generic;
using SELRIZA.InstallerUI;
using Xunit;

namespace SELRIZA.Tests
{
    public class InstallerUITests
    {
        /// <summary>
        /// Plays MainWindowViewModel for the pages: notes what they ask of it.
        /// </summary>
        private class RecordingContainer : IPageContainer
        {
            /// <summary>
            /// Calls are kept in call order, and the asserts compare the full sequence, so any
            /// extra, missing or reordered call fails a test.
            /// </summary>
            public List<string> Calls { get; } = new List<string>();
            public int DesktopShortcut { get; set; }
            public int MenuShortcut { get; set; }
            public string InstallationPath { get; set; }
            public string ErrorMessage { get; set; }
            public void OpenPage(string name) => Calls.Add("Open " + name);
            public void Close() => Calls.Add("Close");
            public void Minimize() => Calls.Add("Minimize");
            public void InstallExecute() => Calls.Add("Install");
            public void UninstallExecute() => Calls.Add("Uninstall");
            public void CancelExecute() => Calls.Add("Cancel");
        }

        [Fact]
        public void InstallWizard_WelcomeOpensOptions_WhichKeepTheChoicesAndStartTheInstall()
        {
            var container = new RecordingContainer();
            // The options page is built before the welcome page continues, and its choices are set
            // through the initializer.
            var options = new OptionsViewModel(container) { DesktopShortcut = true, MenuShortcut = false };

            new WelcomeViewModel(container).ContinueCommand.Execute(null);
            // The expected log puts Install before Open Progress, so the install is started before
            // the progress page opens.
            options.InstallCommand.Execute(null);

            // A checked box (true) arrives as 1 and an unchecked one (false) as 0.
            Assert.Equal(1, container.DesktopShortcut);
            Assert.Equal(0, container.MenuShortcut);
            Assert.Equal(new[] { "Open Options", "Install", "Open Progress" }, container.Calls);
        }

        [Fact]
        public void Uninstall_StartsTheRemoval_ThenOpensItsProgress()
        {
            var container = new RecordingContainer();

            new UninstallViewModel(container).UninstallCommand.Execute(null);

            Assert.Equal(new[] { "Uninstall", "Open UninstallProgress" }, container.Calls);
        }
    }
}
