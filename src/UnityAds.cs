using UnityEngine;
using UnityEngine.Advertisements;

/*
 * Class: UnityAds
 * Advertisment class based on UnityEngine.Advertisements
 */
public class UnityAds : MonoBehaviour 
{	
	public GameObject BoughtOrAdsPanel; // Ads Panel to be displayed when Show() instance method is called
	private InitGame initGameScript;    // Init Game Script 

	void Start ()
	{
		// Initialize the Ads service
		if (Advertisement.isSupported)
		{
			// The second argument turns test mode off.
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
		}

		// Find "InitGame" game-object instance and get a reference to the InitGame script
		initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
	}

	//interface to know if its type of video is ready
	public bool IsReady() 
	{
		// The placement name must match the one used by ShowAd.
		return Advertisement.IsReady("rewardedVideo");
	}	
	// Show ads video
	public void ShowAd()
	{
		// When no video is ready, nothing is shown and no callback follows.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	// Handle callback result of ads video
	void HandleShowResult(ShowResult result)
	{
		// Only a finished video grants the reward. Skipped and failed results do nothing.
		if (result == ShowResult.Finished)
		{
			BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().VideoFinished();//Watching a video finished executed
		}
	}
}
