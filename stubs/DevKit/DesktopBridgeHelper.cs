// Stand-in for the maker's DevKit store detection, a plain stand-in: this install is no store
// package, so it is updated by the Updater.
namespace DevKit
{
	public static class DesktopBridgeHelper
	{
		public enum UpdateMethods { Updater }

		public static UpdateMethods CorrectUpdateMethod { get => UpdateMethods.Updater; }
	}
}
