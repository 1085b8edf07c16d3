/*
 * Keeps one ad manager alive across scenes and wraps the Google Mobile Ads full-screen ad,
 * rewarded video and bottom banner. Start sets up the single instance, initializes the SDK,
 * creates the three ad objects and preloads a full-screen ad. The Request methods load ads and the
 * Show methods display them, so a load must come before a show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdmobHelper : MonoBehaviour {
	private const string appId = "ca-app-pub-0000000000000000~0000000000";		// App ID
	private const string adBlock = "ca-app-pub-0000000000000000/0000000001";	// Блок рекламы весь экран
	private const string videoBlock = "ca-app-pub-0000000000000000/0000000002";// Блок видео
	private const string banner = "ca-app-pub-0000000000000000/0000000003";	// Блок баннера
	/// <summary>
	/// Межстраничная реклама
	/// </summary>
	public InterstitialAd interstitial;
	public RewardBasedVideoAd rewardBasedVideo;
	public BannerView bannerView;

	public static AdmobHelper instance;

	public void Start(){

		//Singleton
		if (instance != null)
		{
			// A later copy destroys its whole GameObject and returns before touching the SDK, so
			// only the first instance owns the ad objects.
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this);



		MobileAds.Initialize("ca-app-pub-0000000000000000~0000000004");
		//---------------Окно с видео при нажатии вопроса
		interstitial = new InterstitialAd(adBlock);

		//--------------Видео
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		//-----------------Баннер
		bannerView = new BannerView(banner, AdSize.Banner, AdPosition.Bottom);
		// Preloads so the first ShowAD call can find an ad ready.
		RequestAD();
	}
	public void RequestVideo(bool autoShow)
	{
		AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, videoBlock);
		// With autoShow, a handler on OnAdLoaded shows the video as soon as loading finishes.
		rewardBasedVideo.OnAdLoaded -= ShowLoadedVideo;
		if (autoShow) {
			rewardBasedVideo.OnAdLoaded += ShowLoadedVideo;
		}
	}

	private void ShowLoadedVideo(object sender, EventArgs e)
	{
		rewardBasedVideo.Show();
	}

	public void RequestAD()
	{
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	public void RequestBanner()
	{
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	public void ShowBanner()
	{
		bannerView.Show();
	}

	public void HideBanner()
	{
		bannerView.Hide();
	}



	public void ShowVideo(){
		// Does nothing until a RequestVideo load has finished.
		if(rewardBasedVideo.IsLoaded()){
			rewardBasedVideo.Show();
		}
	}

	public void ShowAD()
	{
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
			// A fresh request follows each display so the next call has an ad ready.
			RequestAD();
		}
		RequestAD();

	}
}
