using UnityEngine;
using UnityEngine.UI;

/*
 * Class: BoughtOrAdsPanelScript
 * Represents the AdsPanel object instance
 */
public class BoughtOrAdsPanelScript : MonoBehaviour {
	//count chances for credit
	private int creditCount;
	//Returns count of chance for credit
	public int CreditCount 
    {
    	get { return creditCount; }
    	set { creditCount = value; }
    }
	//init game scrip
	private InitGame initGameScript;
	//A reference to the continue action script
	private IContinueAction continueAction;
	// General Accelerometer Script
	private Accel3D accel;
	//current device orientation
	private string currentOrientation;
	//rotation speed
	private float speed = 3.0f;
	//rotation time gap
	private float timeInterval;
	// Unity Advertiser
	private UnityAds unityAndroidAds;
	//Watch Ads Button
	private Button viewAdsButton;
	//Buy Button
	private Button buyButton;
	//Purchase script
	private Purchaser purcharserScript; 

	//Called whenever the panel is enabled, aligns it to the current orientation
	void OnEnable() {
		// OnEnable can run before Start, so the accelerometer script is fetched here when it is
		// still missing.
		if (accel == null) {
			accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
		}
		currentOrientation = accel.BaseOrientation;
		// When enabled, the panel snaps to the orientation with no animation. An unknown
		// orientation keeps the current rotation.
		if (currentOrientation == "LandscapeLeft") {
			transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		} else if (currentOrientation == "LandscapeRight") {
			transform.rotation = Quaternion.Euler(0f, 0f, 180.0f);
		} else if (currentOrientation == "PortraitUp") {
			transform.rotation = Quaternion.Euler(0f, 0f, 90.0f);
		} else if (currentOrientation == "PortraitDown") {
			transform.rotation = Quaternion.Euler(0f, 0f, -90.0f);
		}
	}

	// Use this for initialization
	void Start () {
		initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
		// Get the general accelerometer script
		accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
		//initialize current orientation status
		currentOrientation = string.Empty;
		//UnityAnd ads script
		unityAndroidAds = GameObject.Find("OptionCanvas").GetComponent<UnityAds>();
		//Watch Ads Button
		viewAdsButton = transform.Find("ViewAdsButton").GetComponent<Button>();
		//Purchase 
		purcharserScript = GameObject.Find("OptionCanvas").GetComponent<Purchaser>();
		//Buy Button
		buyButton = transform.Find("BuyButton").GetComponent<Button>();
		Text txt = buyButton.transform.Find("BuyText").GetComponent<Text>();
		txt.text = LocalizationManager.Instance.GetLocalizedValue("buy");
		string str = purcharserScript.GetPrice();
		// The price is appended only when the purchaser returns a non-empty string. Otherwise the
		// label stays as the plain localized "buy".
		if (txt != null && !string.IsNullOrEmpty(str)){
			txt.text = LocalizationManager.Instance.GetLocalizedValue("buy") + " " + str;
		}

		// Chance counter for credit
		creditCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateScreenOrientation();//Test for device orientation changes

		// The watch button is hidden and disabled on every frame in which no rewarded video is
		// ready.
		if (unityAndroidAds.IsReady())
		{
			viewAdsButton.enabled = true;
			viewAdsButton.interactable = true;
			viewAdsButton.gameObject.SetActive(true);
		} else {
			viewAdsButton.enabled = false;
			viewAdsButton.interactable = false;
			viewAdsButton.gameObject.SetActive(false);
		}
			
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Close();
		}
	}

	// Set a reference to the continue action script
	public void SetIContinueAction(IContinueAction continueAction) {
		this.continueAction = continueAction;
	}

	// Execute when video ad finishes
	public void VideoFinished() {
		// The credit is set to 2, not added to. The window is marked closed before the
		// continuation runs. SetIContinueAction must have been called first.
		creditCount = 2;
		Close();
		continueAction.ContinueAfterOfAds();
	}

	// Close this window
	public void Close() {
		initGameScript.WindowOpen = false;
		gameObject.SetActive(false);
	}

	// Rotate device orientation with animation
	private void UpdateScreenOrientation() {
		if (currentOrientation != accel.BaseOrientation) {
			// The Slerp factor is speed times the seconds since the change, so it reaches 1 after
			// 1/3 s. For example, 0.1 s after a change the factor is 0.3. Slerp clamps larger
			// values.
			timeInterval = speed * Time.time;
			currentOrientation = accel.BaseOrientation;
		}
		if (currentOrientation == "LandscapeLeft") {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, 0f), (speed * Time.time - timeInterval));
		} else if (currentOrientation == "LandscapeRight") {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, 180.0f), (speed * Time.time - timeInterval));
		} else if (currentOrientation == "PortraitUp") {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, 90.0f), (speed * Time.time - timeInterval));
		} else if (currentOrientation == "PortraitDown") {
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, 0f, -90.0f), (speed * Time.time - timeInterval));
		}
	}
}
