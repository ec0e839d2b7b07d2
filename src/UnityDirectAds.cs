using UnityEngine;
using UnityEngine.Advertisements;

/*
 * Class: UnityDirectAds
 * Instant ads source no pop-up dialog
 */
public class UnityDirectAds : MonoBehaviour {

	void Start () 
	{
		// Initialize the Ads service
		if (Advertisement.isSupported)
		{
			// The ads service is initialized only where the platform supports it, with test mode
			// off.
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}
	}
	// Show video ads immediately
	public void ShowAd()
	{
		// When no video is ready, nothing is shown.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	// Ads handling, callback of Ad service; no action is taken on any result
	void HandleShowResult(ShowResult result)
	{
	}
}
