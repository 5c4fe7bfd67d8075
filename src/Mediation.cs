using NnUtilityNS;
using UnityEngine;

/// <summary>
/// Persistent wrapper over the ad service for consent, banner and interstitial; shows no ad once the
/// remove-ads product is owned.
/// </summary>
public class Mediation : MonoBehaviour {

	public static Mediation Instance;

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	bool AdsRemoved()
	{
		return PlayerPrefs.GetInt(InAppController.Instance.products[0]) == 1;
	}

	public void LoadConsent()
	{
		if (MoPubAndroid.CurrentConsentStatus == MoPubBase.Consent.Status.Unknown)
		{
			MoPubAndroid.ShowConsentDialog();
		}
	}

	public void RequestBanner()
	{
		MoPubAndroid.RequestBanner();
	}

	public void RequestInterstitial()
	{
		MoPubAndroid.RequestInterstitialAd();
	}

	public void ShowBanner()
	{
		if (!AdsRemoved())
		{
			MoPubAndroid.ShowBanner();
		}
	}

	/// <summary>
	/// Shows the loaded interstitial, then requests the next one.
	/// </summary>
	public void ShowInterstitial()
	{
		if (!AdsRemoved() && MoPubAndroid.IsInterstitialReady)
		{
			MoPubAndroid.ShowInterstitialAd();
			RequestInterstitial();
		}
	}

	public void RevokeConsent()
	{
		MoPubAndroid.RevokeConsent();
	}
}
