namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Interaction logic for WelcomeView.xaml
	/// </summary>
	public partial class WelcomeView : InstallationStep
	{
		public WelcomeView()
		{
			// Builds the page from its XAML; named elements are null before this.
			InitializeComponent();
		}
	}
}
