namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// What the progress pages show: the percent done and the engine's current message.
	/// </summary>
	public abstract class ProgressPageView : PageView
	{
		private int _progress;
		private string _message;

		protected ProgressPageView(IPageContainer pageContainer) : base(pageContainer)
		{
		}

		public int Progress
		{
			get { return _progress; }
			set
			{
				_progress = value;
				RaisePropertyChanged(nameof(Progress));
			}
		}

		public string Message
		{
			get { return _message; }
			set
			{
				_message = value;
				RaisePropertyChanged(nameof(Message));
			}
		}
	}
}
