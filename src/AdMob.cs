/*
 * Keeps one interstitial ad loaded and shows it on request, calling the registered end callback
 * when the ad closes, or at once when none is loaded. After each close the used ad is destroyed
 * and a new one requested before the callback runs.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// インタースティシャル広告。閉じられたら(無ければすぐ)終了コールバックを呼ぶ
/// </summary>
public class AdMob : MonoBehaviour
{
	const string ad_unit_id_g = "interstitial_game_over";

	InterstitialAd interstitial_ = null;
	Callback end_callback_ = null;

	void Start()
	{
		RequestInterstitial();
	}

	void RequestInterstitial()
	{
		interstitial_ = new InterstitialAd( ad_unit_id_g );
		interstitial_.OnAdClosed += HandleAdClosed;
		interstitial_.LoadAd( new AdRequest.Builder().Build() );
	}

	public void SetEndCallback( Callback callback )
	{
		// Only one callback is kept; a later call replaces it.
		end_callback_ = callback;
	}

	public void displayInterstitial()
	{
		if ( interstitial_ != null && interstitial_.IsLoaded() ) {
			interstitial_.Show();
		} else {
			CallEnd();
		}
	}

	// 広告は一度しか表示できないので、閉じたら次を要求する
	void HandleAdClosed( object sender, System.EventArgs args )
	{
		interstitial_.Destroy();
		RequestInterstitial();
		CallEnd();
	}

	void CallEnd()
	{
		if ( end_callback_ != null ) {
			end_callback_();
		}
	}
}
