/*
 * Code-behind for an installer step view whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SELRIZA.InstallerUI
{
    /// <summary>
    /// UpdateView.xaml の相互作用ロジック
    /// </summary>
    public partial class UpdateView : InstallationStep
    {
        public UpdateView()
        {
            // Builds the controls declared in the XAML; the view has no content until this runs.
            InitializeComponent();
        }
    }
}
