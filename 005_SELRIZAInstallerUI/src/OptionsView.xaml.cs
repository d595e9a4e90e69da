namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Interaction logic for OptionsView.xaml
	/// </summary>
	public partial class OptionsView : InstallationStep
	{
		public OptionsView()
		{
			InitializeComponent();
		}
	}
}
