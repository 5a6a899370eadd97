using System.Windows;

namespace pelbeTo
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
		private void _OnExit(object sender, ExitEventArgs e)
		{
			// Later starts are no longer the first launch, and the settings that were only
			// written in memory (the automatic update tick) are kept.
			pelbeTo.Properties.Settings.Default.FirstLaunch = false;
			pelbeTo.Properties.Settings.Default.Save();
		}
	}
}
