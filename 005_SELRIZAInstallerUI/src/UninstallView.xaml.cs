namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Interaction logic for UninstallView.xaml
	/// </summary>
	public partial class UninstallView : InstallationStep
	{
		/// <summary>
		/// Builds the page from its XAML; named elements are null before this.
		/// </summary>
		public UninstallView()
		{
			InitializeComponent();
		}
	}
}
