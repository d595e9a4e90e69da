/*
 * Page model shown once installation is canceled. It adds only a fixed page name to what PageView
 * provides for the page container.
 */
using System.Windows;
using WinFormMessageBox = System.Windows.Forms.MessageBox;
using WinFormMessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using Microsoft.Win32;
using System.Resources;

namespace SELRIZA.InstallerUI
{
    public class CanceledViewModel : PageView, IPageViewModel
    {
        public string Name
        {
            get
            {
                // Fixed key for this page, distinct from the other pages' names.
                return "Canceled";
            }
        }

        public CanceledViewModel(IPageContainer pageContainer)
            : base(pageContainer) { }
    }
}
