// Stand-in for the ad services: ChartboostSDK and UnityEngine.Advertisements. Caches and shows are
// counted and logged; no ad is fetched.
using System;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		private string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static int cached;
		public static int shown;

		public static void cacheInterstitial(CBLocation location)
		{
			cached++;
			UnityEngine.Debug.Log("Chartboost: interstitial cached at " + location);
		}

		public static void showInterstitial(CBLocation location)
		{
			shown++;
			UnityEngine.Debug.Log("Chartboost: interstitial shown at " + location);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// Supported, but never initialized: the game does not initialize it.
	/// </summary>
	public static class Advertisement
	{
		public static bool debugMode;

		public static bool isSupported
		{
			get { return true; }
		}

		public static bool isInitialized
		{
			get { return false; }
		}

		public static bool IsReady()
		{
			return false;
		}
	}
}
