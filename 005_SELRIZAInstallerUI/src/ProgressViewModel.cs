/*
 * Page model for install progress. ProgressPageView supplies the behaviour, and this class only
 * adds the page name "Progress", which identifies it to the page container.
 */
using System;
using Microsoft.Win32;
using System.Windows;
using WinFormMessageBox = System.Windows.Forms.MessageBox;
using WinFormMessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using WinFormMessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using WinFormMessageBoxResult = System.Windows.Forms.DialogResult;
using System.Security.Principal;
using System.Security.AccessControl;

namespace SELRIZA.InstallerUI
{
    public class ProgressViewModel : ProgressPageView, IPageViewModel
    {
        public string Name
        {
            get
            {
                // Kept distinct from "UninstallProgress", so the two pages share a base yet keep
                // separate names.
                return "Progress";
            }
        }

        public ProgressViewModel(IPageContainer pageContainer) : base(pageContainer) { }
    }
}
