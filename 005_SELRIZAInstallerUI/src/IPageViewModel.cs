/*
 * Contracts between installer pages and their host: pages call the container to switch pages by
 * name, run engine actions and share settings.
 */
namespace SELRIZA.InstallerUI
{
	public interface IPageContainer
	{
		void OpenPage(string name);
		void Close();
		void Minimize();
		void InstallExecute();
		void UninstallExecute();
		void CancelExecute();
		int DesktopShortcut { get; set; }
		int MenuShortcut { get; set; }
		string InstallationPath { get; set; }
		string ErrorMessage { get; set; }
	}
	public interface IPageViewModel
	{
		string Name { get; }
	}
}
