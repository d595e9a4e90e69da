/*
 * Error page model with a fixed page name. Its message is read from the container passed to the
 * constructor.
 */
using System.ComponentModel;
using System.Windows;

namespace SELRIZA.InstallerUI
{
    public class ErrorViewModel : PageView, IPageViewModel
    {
        public string Name
        {
            get
            {
                return "Error";
            }
        }

        public ErrorViewModel(IPageContainer pageContainer) : base(pageContainer) { }

        public string ErrorMessage
        {
            get
            {
                // Read on each access, so this shows the container's current error text.
                return this.Container.ErrorMessage;
            }
        }
    }
}
