/*
 * Backs the welcome page. Its only command asks the container to show the page named Options.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SELRIZA.InstallerUI
{
	public class WelcomeViewModel : PageView, IPageViewModel
	{
		private ICommand _continueCommand;

		public string Name => "Welcome";

		public WelcomeViewModel(IPageContainer pageContainer) : base(pageContainer)
		{
		}

		public ICommand ContinueCommand
		{
			get
			{
				// The command is created once on first access and reused afterwards; its parameter
				// p is ignored.
				if (_continueCommand == null)
				{
					_continueCommand = new RelayCommand(
						p => 
						{
							Container.OpenPage("Options");
						});
				}
				return _continueCommand;
			}
		}

	}
}
