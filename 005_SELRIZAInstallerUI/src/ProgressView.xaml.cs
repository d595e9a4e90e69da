namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Interaction logic for ProgressView.xaml
	/// </summary>
	public partial class ProgressView : InstallationStep
	{
		public ProgressView()
		{
			InitializeComponent();
		}
	}
}
