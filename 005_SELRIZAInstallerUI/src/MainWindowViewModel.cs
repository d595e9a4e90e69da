/*
 * Drives the installer window: a fixed set of page view models keyed by Name, one of which is
 * CurrentPage, plus the Burn engine's detect, plan and apply sequence. Detect picks the Uninstall
 * or Welcome page depending on whether the bundle is installed. Pages call InstallExecute or
 * UninstallExecute to plan; a successful plan is applied against this window's handle, and apply
 * ends by closing the window or showing the Error page. Cancellation is a flag that the engine's
 * progress callbacks answer with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// The window's view model: holds the current page and runs the engine for the pages. Engine
	/// events arrive on the engine's thread and go on through the bootstrapper dispatcher.
	/// </summary>
	public class MainWindowViewModel : ObservableObject, IPageContainer
	{
		private readonly BootstrapperApplication _bootstrapper;
		private readonly MainWindowView _view;
		/// <summary>
		/// Keyed by each page's Name. A duplicate name makes ToDictionary throw, and OpenPage
		/// throws for a name that is not here.
		/// </summary>
		private readonly Dictionary<string, IPageViewModel> _pages;
		private IPageViewModel _currentPage;
		private string _errorMessage;
		/// <summary>
		/// Written by DetectBegin and read when DetectComplete picks the first page.
		/// </summary>
		private bool _installed;
		/// <summary>
		/// Set on the UI thread and read in engine callbacks. Nothing in this class clears it once
		/// it is set.
		/// </summary>
		private bool _canceled;

		public MainWindowViewModel(BootstrapperApplication bootstrapper, MainWindowView view)
		{
			_bootstrapper = bootstrapper;
			_view = view;
			_pages = new IPageViewModel[]
			{
				new WelcomeViewModel(this),
				new OptionsViewModel(this),
				new ProgressViewModel(this),
				new UninstallProgressViewModel(this),
				new CanceledViewModel(this),
				new ErrorViewModel(this),
				new UninstallViewModel(this)
			}.ToDictionary(page => page.Name);

			CloseCommand = new RelayCommand(p => Close());
			MinimizeCommand = new RelayCommand(p => Minimize());
			CancelCommand = new RelayCommand(p => CancelExecute());

			_bootstrapper.DetectBegin += (s, e) => _installed = e.Installed;
			_bootstrapper.DetectComplete += (s, e) => OnUIThread(() => OpenPage(_installed ? "Uninstall" : "Welcome"));
			_bootstrapper.PlanComplete += (s, e) => OnUIThread(() =>
			{
				// Burn statuses are HRESULTs, where a negative value means failure.
				if (e.Status >= 0)
					_bootstrapper.Engine.Apply(new WindowInteropHelper(_view).Handle);
				else
					Fail(e.Status);
			});
			_bootstrapper.Progress += (s, e) =>
			{
				// Progress reaches the page only through the dispatcher, while the Cancel answer
				// is set directly on the engine's thread before the handler returns.
				OnUIThread(() => UpdateProgressPage(page => page.Progress = e.OverallPercentage));
				if (_canceled)
					e.Result = Result.Cancel;
			};
			_bootstrapper.ExecuteMsiMessage += (s, e) =>
			{
				OnUIThread(() => UpdateProgressPage(page => page.Message = e.Message));
				if (_canceled)
					e.Result = Result.Cancel;
			};
			_bootstrapper.ApplyComplete += (s, e) => OnUIThread(() =>
			{
				// A canceled apply ends failed too, and stays on the Canceled page.
				if (e.Status >= 0)
					Close();
				else if (!_canceled)
					Fail(e.Status);
			});
		}

		public IPageViewModel CurrentPage
		{
			get { return _currentPage; }
			private set
			{
				_currentPage = value;
				RaisePropertyChanged(nameof(CurrentPage));
			}
		}

		public ICommand CloseCommand { get; }
		public ICommand MinimizeCommand { get; }
		public ICommand CancelCommand { get; }

		public int DesktopShortcut
		{
			get { return (int)_bootstrapper.Engine.NumericVariables["DesktopShortcut"]; }
			set { _bootstrapper.Engine.NumericVariables["DesktopShortcut"] = value; }
		}

		public int MenuShortcut
		{
			get { return (int)_bootstrapper.Engine.NumericVariables["MenuShortcut"]; }
			set { _bootstrapper.Engine.NumericVariables["MenuShortcut"] = value; }
		}

		public string InstallationPath
		{
			get { return _bootstrapper.Engine.StringVariables["InstallationPath"]; }
			set { _bootstrapper.Engine.StringVariables["InstallationPath"] = value; }
		}

		public string ErrorMessage
		{
			get { return _errorMessage; }
			set
			{
				_errorMessage = value;
				RaisePropertyChanged(nameof(ErrorMessage));
			}
		}

		public void OpenPage(string name)
		{
			CurrentPage = _pages[name];
		}

		public void Close()
		{
			_view.Close();
		}

		public void Minimize()
		{
			_view.WindowState = WindowState.Minimized;
		}

		public void InstallExecute()
		{
			_bootstrapper.Engine.Plan(LaunchAction.Install);
		}

		public void UninstallExecute()
		{
			_bootstrapper.Engine.Plan(LaunchAction.Uninstall);
		}

		/// <summary>
		/// The engine's next progress callback is answered with Cancel.
		/// </summary>
		public void CancelExecute()
		{
			_canceled = true;
			OpenPage("Canceled");
		}

		private void Fail(int status)
		{
			// X8 prints the status's two's-complement bits, so a status of -1 shows as 0xFFFFFFFF.
			ErrorMessage = $"Setup failed with error 0x{status:X8}.";
			OpenPage("Error");
		}

		private void UpdateProgressPage(Action<ProgressPageView> update)
		{
			// Updates are dropped when the current page is not a ProgressPageView.
			if (CurrentPage is ProgressPageView page)
				update(page);
		}

		private static void OnUIThread(Action action)
		{
			SELRIZAInstallerUI.BootstrapperDispatcher.Invoke(action);
		}
	}
}
