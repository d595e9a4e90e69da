/*
 * Lets the user drag the window from any spot that is not a control. A left press records the
 * start point, and a later move with the left button held that passes the system drag threshold on
 * either axis calls DragMove.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace SELRIZA.InstallerUI
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindowView : Window
	{
		/// <summary>
		/// Set on each left press and read by the move handler as the drag origin.
		/// </summary>
		Point startPoint;

		public MainWindowView()
		{
			InitializeComponent();

			this.PreviewMouseLeftButtonDown += MainWindowView_PreviewMouseLeftButtonDown;
			this.PreviewMouseMove += MainWindowView_PreviewMouseMove;
		}

		private void MainWindowView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			startPoint = e.GetPosition(this);
		}

		private void MainWindowView_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// A ScrollViewer is a Control too, so it is exempted to keep dragging possible over
			// it.
			if (e.OriginalSource is Control && !(e.OriginalSource is ScrollViewer))
				return; // Don't drag by controls
			Point mousePos = e.GetPosition(this);
			bool horizontalDrag = System.Math.Abs(mousePos.X - startPoint.X) > SystemParameters.MinimumHorizontalDragDistance;
			bool verticalDrag = System.Math.Abs(mousePos.Y - startPoint.Y) > SystemParameters.MinimumVerticalDragDistance;
			if (e.LeftButton == MouseButtonState.Pressed && (horizontalDrag || verticalDrag))
			{
				this.DragMove();
			}

		}
	}
}
