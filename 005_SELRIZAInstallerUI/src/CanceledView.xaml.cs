namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Interaction logic for CanceledView.xaml
	/// </summary>
	public partial class CanceledView : InstallationStep
	{
		public CanceledView()
		{
			InitializeComponent();
		}
	}
}
