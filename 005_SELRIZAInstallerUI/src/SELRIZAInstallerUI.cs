using System.Windows.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SELRIZA.InstallerUI
{
	public class SELRIZAInstallerUI : BootstrapperApplication
	{
		/// <summary>
		/// Application dispatcher
		/// </summary>
		public static Dispatcher BootstrapperDispatcher { get; private set; }

		/// <summary>
		/// Runs the installer UI.
		/// </summary>
		protected override void Run()
		{
			// Create the window
			MainWindowView mainView = new MainWindowView();

			// Create the events
			mainView.Closed += (sender, e) => {
				// Ending the dispatcher loop returns Run past Dispatcher.Run, so Engine.Quit is
				// reached only after the window closes.
				BootstrapperDispatcher.InvokeShutdown();
			};

			// Create the view model
			MainWindowViewModel mainViewModel = new MainWindowViewModel(this, mainView);

			// Get dispatcher
			BootstrapperDispatcher = Dispatcher.CurrentDispatcher;

			// Detect current state
			Engine.Detect();

			// Set the view model as data context
			mainView.DataContext = mainViewModel;

			// Show the window
			mainView.Show();


			// Start processing
			Dispatcher.Run();

			// End application and return an exit code.
			Engine.Quit(0);
		}
	}
}
