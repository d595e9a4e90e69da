namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Interaction logic for ErrorView.xaml
	/// </summary>
	public partial class ErrorView : InstallationStep
	{
		public ErrorView()
		{
			InitializeComponent();
		}
	}
}
