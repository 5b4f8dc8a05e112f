// Stand-in for the Google Mobile Ads SDK: not the real thing. No network: an interstitial loads at
// once and, when shown, closes at once. (AdPosition, Gender and the in-app purchase interfaces are
// in src/GoogleMobileAds/Api.)
using System;

namespace GoogleMobileAds.Api
{
	public enum PurchaseResolutionType
	{
		Success,
		Failure,
		Invalid,
		Canceled,
	}

	public class AdRequest
	{
		AdRequest() {}

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		readonly string ad_unit_id_;
		bool loaded_ = false;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd( string adUnitId ) { ad_unit_id_ = adUnitId; }

		public void LoadAd( AdRequest request )
		{
			loaded_ = true;
			if ( OnAdLoaded != null ) {
				OnAdLoaded( this, EventArgs.Empty );
			}
		}

		public bool IsLoaded() { return loaded_; }

		// 一度見せた広告は読み込み直すまで見せられない
		public void Show()
		{
			if ( loaded_ ) {
				loaded_ = false;
				if ( OnAdClosed != null ) {
					OnAdClosed( this, EventArgs.Empty );
				}
			}
		}

		public void Destroy() { loaded_ = false; }
	}
}
