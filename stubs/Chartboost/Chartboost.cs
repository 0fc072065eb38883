// Stand-in for the Chartboost ad SDK (namespace Chartboost): no ad is fetched or shown. The calls
// are recorded in public static fields that a test can read (and clear).
using System.Collections.Generic;

namespace Chartboost
{
	// Stand-in for Chartboost's CBLocation: a named place in the game where an ad may show.
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string name;

		public CBLocation(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	// Stand-in for Chartboost's CBBinding, the static entry point of the SDK.
	public static class CBBinding
	{
		public static bool initialized;
		public static bool paused;
		public static List<CBLocation> cachedInterstitials = new List<CBLocation>();
		public static List<CBLocation> shownInterstitials = new List<CBLocation>();
		public static int moreAppsCached;
		public static int moreAppsShown;

		public static void init(string appId, string appSignature) { initialized = true; }

		public static void pause(bool pause) { paused = pause; }

		public static void destroy() { initialized = false; }

		public static int backPresses;

		// No ad is on screen, so the back key is never consumed.
		public static bool onBackPressed() { backPresses++; return false; }

		public static bool isImpressionVisible() { return false; }

		public static void cacheInterstitial(CBLocation location) { cachedInterstitials.Add(location); }

		public static void showInterstitial(CBLocation location) { shownInterstitials.Add(location); }

		public static void cacheMoreApps() { moreAppsCached++; }

		public static void showMoreApps() { moreAppsShown++; }
	}
}
