// Stand-in for the Google Mobile Ads SDK, an ad service (not rebuilt): nothing is fetched. A load
// fills at once, unless a test sets MobileAds.noFill, and an ad is only noted as shown or hidden.
using System;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static bool noFill;
		public static void Initialize (string appId) { }
	}

	public enum Gender { Male }
	public enum AdSize { SmartBanner }
	public enum AdPosition { Bottom }

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice (string deviceId) => this;
			public Builder AddKeyword (string keyword) => this;
			public Builder SetGender (Gender gender) => this;
			public Builder SetBirthday (DateTime birthday) => this;
			public Builder TagForChildDirectedTreatment (bool tag) => this;
			public Builder AddExtra (string key, string value) => this;
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class Reward : EventArgs
	{
		public string Type;
		public double Amount;
	}

	// What every kind of ad here shares. A loaded banner shows unless hidden; other ads wait for
	// Show, and the user closes them.
	public class Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public bool loaded, shown;

		public void LoadAd (AdRequest request)
		{
			loaded = !MobileAds.noFill;
			shown = loaded && this is BannerView banner && !banner.hidden;
			if (loaded) OnAdLoaded?.Invoke (this, EventArgs.Empty);
			else OnAdFailedToLoad?.Invoke (this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public bool IsLoaded () => loaded;

		public void Show ()
		{
			shown = true;
			OnAdOpening?.Invoke (this, EventArgs.Empty);
		}

		// The user closes the ad.
		public void Close ()
		{
			shown = false;
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}

		public void Destroy () => loaded = shown = false;
	}

	public class BannerView : Ad
	{
		public AdSize size;
		public AdPosition position;
		public bool hidden;
		public BannerView (string adUnitId, AdSize size, AdPosition position) { this.size = size; this.position = position; }
		public void Hide () { hidden = true; shown = false; }
		public new void Show () { hidden = false; shown = loaded; }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId) { }
	}

	public class RewardBasedVideoAd : Ad
	{
		public void LoadAd (AdRequest request, string adUnitId) => LoadAd (request);
	}
}

// Stand-in for the Facebook SDK: nothing of it is called.
namespace Facebook.Unity
{
	public static class Placeholder { }
}
