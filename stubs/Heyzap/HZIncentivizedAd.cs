// Stand-in for the Heyzap ad SDK's HZIncentivizedAd: fetch makes a video available for its tag; show
// plays it at once and reports "completed" (or "failed" when none is ready) to the display listener.
using System.Collections.Generic;

public class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string state, string tag);

	static HashSet<string> available = new HashSet<string>();
	static AdDisplayListener listener;

	public static void setDisplayListener(AdDisplayListener displayListener)
	{
		listener = displayListener;
	}

	public static void fetch(string tag)
	{
		available.Add(tag);
	}

	public static bool isAvailable(string tag)
	{
		return available.Contains(tag);
	}

	public static void show(string tag)
	{
		string state = available.Remove(tag) ? "completed" : "failed";
		if (listener != null)
		{
			listener(state, tag);
		}
	}
}
