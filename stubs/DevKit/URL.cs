// Stand-in for the maker's DevKit URL helper: opens an address in the default browser.
namespace DevKit
{
	public static class URL
	{
		public static void Open(string url)
		{
			System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
		}
	}
}
