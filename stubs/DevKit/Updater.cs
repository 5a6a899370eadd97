// Stand-in for the maker's DevKit updater. The update service is a server that can't be had: this
// plain stand-in keeps what it is given, contacts nothing, and tells the user so on a check.
using System.Windows;

namespace DevKit.Updates
{
	public class Updater
	{
		public static Updater Shared { get; } = new Updater();

		public string FeedURL { get; private set; }
		public string InstallerArguments { get; set; }
		public bool AutomaticallyCheckForUpdates { get; set; }

		public static bool ShouldSelfUpdate()
		{
			return DesktopBridgeHelper.CorrectUpdateMethod == DesktopBridgeHelper.UpdateMethods.Updater;
		}

		public void Setup(string feedUrl)
		{
			FeedURL = feedUrl;
		}

		public void CheckForUpdates()
		{
			MessageBox.Show(Application.Current.MainWindow, "This build looks no update up: the update service is not part of it.", "Check for Updates");
		}
	}
}
