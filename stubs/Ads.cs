// Stand-in for the Appodeal ad network: a plain stand-in, not the real thing.
// No ad is fetched or shown; each call prints a line saying what it would show or hide. Only the
// types given to initialize show (a bottom banner as a banner); a rewarded video plays at once:
// shown, finished, closed.
using System.Collections.Generic;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded ();
		void onRewardedVideoFailedToLoad ();
		void onRewardedVideoShown ();
		void onRewardedVideoClosed ();
		void onRewardedVideoFinished (int amount, string name);
	}
}

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int BANNER = 2;
		public const int BANNER_BOTTOM = 4;
		public const int REWARDED_VIDEO = 8;

		static IRewardedVideoAdListener videoListener;
		static int initialized;

		static string Names (int adTypes)
		{
			List<string> names = new List<string> ();
			if ((adTypes & INTERSTITIAL) != 0) names.Add ("interstitial");
			if ((adTypes & BANNER) != 0) names.Add ("banner");
			if ((adTypes & BANNER_BOTTOM) != 0) names.Add ("bottom banner");
			if ((adTypes & REWARDED_VIDEO) != 0) names.Add ("rewarded video");
			return string.Join (", ", names);
		}

		public static void initialize (string appKey, int adTypes)
		{
			initialized = adTypes;
			UnityEngine.Host.Print ("Ad: initialized for " + Names (adTypes));
		}

		public static void setTesting (bool test)
		{
			UnityEngine.Host.Print ("Ad: testing " + (test ? "on" : "off"));
		}

		public static void setRewardedVideoCallbacks (IRewardedVideoAdListener listener)
		{
			videoListener = listener;
		}

		public static void show (int adType)
		{
			if ((initialized & (adType == BANNER_BOTTOM ? BANNER : adType)) == 0) {
				UnityEngine.Host.Print ("Ad: " + Names (adType) + " not initialized");
				return;
			}
			UnityEngine.Host.Print ("Ad: " + Names (adType) + " shown");
			if ((adType & REWARDED_VIDEO) != 0 && videoListener != null) {
				videoListener.onRewardedVideoShown ();
				videoListener.onRewardedVideoFinished (1, "reward");
				videoListener.onRewardedVideoClosed ();
			}
		}

		public static void hide (int adType)
		{
			UnityEngine.Host.Print ("Ad: " + Names (adType) + " hidden");
		}
	}
}
