namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Base of the page view models: the container that shows them and runs the installer.
	/// </summary>
	public abstract class PageView : ObservableObject
	{
		protected PageView(IPageContainer pageContainer)
		{
			Container = pageContainer;
		}

		public IPageContainer Container { get; }
	}
}
