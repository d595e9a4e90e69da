/*
 * Backs the uninstall page. Its command asks the container to start uninstalling, then switches to
 * the page named UninstallProgress.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SELRIZA.InstallerUI
{
	public class UninstallViewModel : PageView, IPageViewModel
	{
		private ICommand _uninstallCommand;

		public string Name => "Uninstall";

		public UninstallViewModel(IPageContainer pageContainer) : base(pageContainer)
		{
		}

		public ICommand UninstallCommand
		{
			get
			{
				// The command is built on first read and cached, so every binding gets the same
				// instance.
				if (_uninstallCommand == null)
				{
					_uninstallCommand = new RelayCommand(
						p => 
						{
							Container.UninstallExecute();
							Container.OpenPage("UninstallProgress");
						});
				}
				return _uninstallCommand;
			}
		}
	}
}
