/*
 * Page model for uninstall progress. ProgressPageView supplies the behaviour, and this class adds
 * only its fixed page name.
 */
namespace SELRIZA.InstallerUI
{
    public class UninstallProgressViewModel : ProgressPageView, IPageViewModel
    {
        public string Name
        {
            get
            {
                return "UninstallProgress";
            }
        }

        public UninstallProgressViewModel(IPageContainer pageContainer) : base(pageContainer) { }
    }
}
