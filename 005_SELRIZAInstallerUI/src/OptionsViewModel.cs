/*
 * Binds the Options page to the container's installer variables: the folder as text, and each
 * shortcut as a checkbox stored as 1 or 0. Its install command starts planning and switches to the
 * Progress page.
 */
using System.Windows.Input;

namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Install options: the folder and the two shortcuts, kept in the engine's variables.
	/// </summary>
	public class OptionsViewModel : PageView, IPageViewModel
	{
		private ICommand _installCommand;

		public string Name => "Options";

		public OptionsViewModel(IPageContainer pageContainer) : base(pageContainer)
		{
		}

		public string InstallationPath
		{
			get { return Container.InstallationPath; }
			set { Container.InstallationPath = value; }
		}

		public bool DesktopShortcut
		{
			// Any nonzero value reads as true, while writes store only 1 or 0.
			get { return Container.DesktopShortcut != 0; }
			set { Container.DesktopShortcut = value ? 1 : 0; }
		}

		public bool MenuShortcut
		{
			get { return Container.MenuShortcut != 0; }
			set { Container.MenuShortcut = value ? 1 : 0; }
		}

		public ICommand InstallCommand
		{
			get
			{
				// Built on first use and then reused, so bindings always get the same command.
				if (_installCommand == null)
				{
					_installCommand = new RelayCommand(
						p =>
						{
							Container.InstallExecute();
							Container.OpenPage("Progress");
						});
				}
				return _installCommand;
			}
		}
	}
}
