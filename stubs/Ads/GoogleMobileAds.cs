// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): a test-mode service whose banners and
// interstitials load at once; a shown interstitial stays open until the player closes it (Close).
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public readonly int width, height;
		AdSize(int width, int height) { this.width = width; this.height = height; }
		public static readonly AdSize Banner = new AdSize(320, 50);
		public static readonly AdSize Leaderboard = new AdSize(728, 90);
	}

	public class AdRequest
	{
		public readonly List<string> testDevices = new List<string>();

		public class Builder
		{
			readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string id) { request.testDevices.Add(id); return this; }
			public AdRequest Build() => request;
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public static class MobileAds
	{
		public static string appId { get; private set; }
		public static void Initialize(string id) => appId = id;
	}

	public abstract class AdView
	{
		public readonly string adUnitId;
		public bool loaded { get; private set; }
		public bool destroyed { get; private set; }
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		protected AdView(string id) { adUnitId = id; }

		public void LoadAd(AdRequest request)
		{
			if (destroyed)
			{
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "ad destroyed" });
				return;
			}
			loaded = true;
			// A banner shows itself once it has loaded.
			if (this is BannerView banner) banner.Show();
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		protected void Opened() => OnAdOpening?.Invoke(this, EventArgs.Empty);
		protected void Closed() => OnAdClosed?.Invoke(this, EventArgs.Empty);
		protected void Unload() => loaded = false;
		public void Destroy() { destroyed = true; loaded = false; }
	}

	public class BannerView : AdView
	{
		/// <summary>The banner made last, for a host that shows what is on screen.</summary>
		public static BannerView last;
		public readonly AdSize size;
		public readonly AdPosition position;
		public bool visible { get; private set; }

		public BannerView(string id, AdSize size, AdPosition position) : base(id)
		{
			this.size = size;
			this.position = position;
			last = this;
		}

		public void Show() => visible = true;
		public void Hide() => visible = false;
	}

	public class InterstitialAd : AdView
	{
		/// <summary>The interstitial made last, for a host that closes it as a player would.</summary>
		public static InterstitialAd last;
		public bool showing { get; private set; }
		/// <summary>Interstitials shown so far.</summary>
		public static int shown;

		public InterstitialAd(string id) : base(id) { last = this; }

		public bool IsLoaded() => loaded && !destroyed;

		public void Show()
		{
			if (!IsLoaded()) return;
			shown++;
			showing = true;
			Unload();
			Opened();
		}

		/// <summary>The player closes the interstitial.</summary>
		public void Close()
		{
			if (!showing) return;
			showing = false;
			Closed();
		}
	}
}
