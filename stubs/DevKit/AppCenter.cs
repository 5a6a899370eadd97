// Stand-in for the maker's DevKit analytics (AppCenter), a service that can't be had: a plain
// stand-in that writes each event and its properties to the trace output and sends nothing.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace DevKit.AppCenter
{
	public static class Event
	{
		public static void Track(string name)
		{
			Trace.WriteLine("Event: " + name);
		}

		public static void Track(string name, Dictionary<string, string> properties)
		{
			Trace.WriteLine("Event: " + name + " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
