// Stands in for the game's Google Analytics wrapper: there is no analytics service here, so events are dropped.
public static class GoogleAnalytics
{
	public static void SendEvent(params object[] fields) { }
}
