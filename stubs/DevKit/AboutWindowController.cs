// Stand-in for the maker's DevKit About controller: it opens the project's own About screen,
// pelbeTo.AboutWindow, as a dialog over the main window.
using System.Windows;

namespace DevKit.About
{
	public class AboutWindowController
	{
		public static AboutWindowController Shared { get; } = new AboutWindowController();

		public void Show()
		{
			new pelbeTo.AboutWindow { Owner = Application.Current.MainWindow }.ShowDialog();
		}
	}
}
