using UnityEngine;
using UnityEngine.UI;
using System;

/*
 * Class: AnglePanelScript
 * Represents the AnglePanel object instance
 */

public class AnglePanelScript : MonoBehaviour, IContinueAction {
	public GameObject MainBubble;             // Instance of "Bubble" object instance
	public GameObject ModeMenuPanel;          // Instance of "ModeMenuPanel" game-object instance
	public GameObject SettingsPanel;          // Instance of "SettingsPanel" game-object instance
	public GameObject BoughtOrAdsPanel;       // Instance of the "BoughtOrAdsPanel" object instance
	public Button ZeroRefenceButton;          // Button to toggle display from absolute to relative angle
	public float CurrentRollAngle {
		get {return currentRollAngle;}
	}
	private ModeMenuScript modeMenu;          // Reference to this.ModeMenuPanel object instnace

	private bool isInit;                      // This instance object is initialized?
	private BubbleGyro bubbleGyro;            // Bubble Script
	private bool holdToggle;                  // to hold angle display 
	private Text rollAngleText;               // Display of Main(roll) Angle Text
	private Text unitText;                    // Display of Roll And Pitch Unit Text
	private Text pitchAngleText;              // Display of Main(pitch) Angle Text
	private InitGame initGameScript;          // Init Game Script 

	private Image rightDirImage;              // Display of Right Direction Arrow With Roll Angle (Absolute)
	private Image leftDirImage;               // Display of Left Direction Arrow With Roll Angle (Absolute)

	private Image upDirImage;                 // Display of Up Direction Arrow With Pitch Angle (Absolute)
	private Image downDirImage;               // Display of Down Direciton Arrow With Pitch Angle (Absolute)

	private Vector3 lastAverageAccel;         // dynamic aceleration value of the last state of bubble
	
	private int rightDirCount;                // remaining flicker steps of the right arrow
	private int leftDirCount;                 // remaining flicker steps of the left arrow
	private float rollDirTime;                // time since the last flicker step of the roll arrows
	private bool rollDirOn;                   // flicker state of the roll arrows, on or off
	private int upDirCount;                   // remaining flicker steps of the up arrow
	private int downDirCount;                 // remaining flicker steps of the down arrow
	private float pitchDirTime;               // time since the last flicker step of the pitch arrows
	private bool pitchDirOn;                  // flicker state of the pitch arrows, on or off
	private Accel3D accel;              // instance of the Accel3D script
	private ZeroReferenceScript zeroReferenceScript; // reference to the Zero Reference Script 
	
	private Image upRelDirImage;              // Display of Up Direction Arrow With Pitch Angle (Relative)
	private Image downRelDirImage;            // Display of Down Direciton Arrow With Pitch Angle (Relative)
	private Image rightRelDirImage;           // Display of Right Direction Arrow With Roll Angle (Relative)
	private Image leftRelDirImage;            // Display of Left Direction Arrow With Roll Angle (Relative)
	
	private bool rightDir;                    // true if arrow pointing to the right, regardless of relative/zero-referenced or absolute
	private bool rightRelDir;                 // true if arrow pointing to the right 
	private bool upRelDir;                    // true if the direction points up and to the left/right

	private float currentRollAngle;           // current roll angle in degrees
	private float currentPitchAngle;          // current pitch angle in degrees
	
	void Start ()                             // Initialization
	{
		isInit = false;
		holdToggle = false;
		rollAngleText = transform.Find("AngleText").GetComponent<Text>();
		unitText = transform.Find("UnitText").GetComponent<Text>();
		pitchAngleText = transform.Find("Angle2Text").GetComponent<Text>();
		initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
	
		rightDirImage = transform.Find("RightDirImage").GetComponent <Image>();
		leftDirImage = transform.Find("LeftDirImage").GetComponent <Image>();
		upDirImage = transform.Find("UpDirImage").GetComponent <Image>();
		downDirImage = transform.Find("DownDirImage").GetComponent <Image>();
		// The relative arrow images start as aliases of the absolute ones. UpdateRollDirArrow
		// swaps the left and right pair when the device is in landscape right.
		rightRelDirImage = rightDirImage;
		leftRelDirImage = leftDirImage;
		upRelDirImage = upDirImage;
		downRelDirImage = downDirImage;
		
		rightDirCount = 0;
		leftDirCount = 0;
		rollDirTime = 0.0f;
		rollDirOn = false;
		upDirCount = 0;
		downDirCount = 0;
		pitchDirTime = 0.0f;
		pitchDirOn = false;
		rightRelDir = true;
		upRelDir = true;
		rightDir = false;

		//Accel instance reference
		if (accel == null) {
			accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
		}
		//Zero refence button
		zeroReferenceScript = ZeroRefenceButton.GetComponent<ZeroReferenceScript>();

		currentRollAngle = 0.0f;
		currentPitchAngle = 0.0f;
	}
	
	void Update ()
	{ 
		// References are resolved on the first frame. lastAverageAccel is seeded with the bubble's
		// current value, so that frame sees no sign change and starts no flicker.
		if (isInit == false) {
			modeMenu = ModeMenuPanel.GetComponent<ModeMenuScript>();
			bubbleGyro = MainBubble.GetComponent<BubbleGyro>();
			lastAverageAccel = bubbleGyro.RefAverageAccel;
			isInit = true;
		}
		
		// While held, the texts, the arrows and lastAverageAccel all stay frozen, so GetRecord
		// reads the held values.
		if (holdToggle == false) {
			UpdateDisplayAngle();
			UpdateRollDirArrow();
			UpdatePitchDirArrow();
			// This must run after both arrow updates. They detect a sign change by comparing this
			// frame's acceleration with the previous one, and setting it earlier would hide every
			// change.
			lastAverageAccel = bubbleGyro.RefAverageAccel;
		}
	}

	//Update angle texts
	public void UpdateDisplayAngle() {
		
		Vector3 calibAngle = bubbleGyro.Angle;
		// check landscape left or right for providing roll angle
		if (calibAngle.x <= 45.0f) {
			currentRollAngle = calibAngle.z;
		} else if (calibAngle.x > 45.0f && calibAngle.x <= 135.0f) {
			if (accel.CalibrateAverageAccel.z < 0.707107) {
				currentRollAngle = 180.0f - calibAngle.y;
			} else {
				currentRollAngle = calibAngle.z;
			}
		} else {
			// Above 135° the roll is mirrored, so z = 170 gives 10.
			currentRollAngle = 180.0f - calibAngle.z;
		}

		//check zero reference and subtract zero reference
		float zeroRefPitchAngle = 0.0f;
		// The reference pitch is taken off with the sign of the stored reference vector.
		// Mathf.Sign gives 1 for zero. For example, x = 30 with both signs positive and a
		// reference of 10 gives |30 - 10| = 20. Landscape right adds the reference term instead of
		// subtracting it.
		if (zeroReferenceScript.ReferenceOrientation == "LandscapeLeft") {
			zeroRefPitchAngle = Mathf.Abs((calibAngle.x * Mathf.Sign(accel.CalibrateAverageAccel.z)) - (accel.ZeroReferenceLandscapeAngle.x * Mathf.Sign(accel.ZeroReferenceLandscapeLeftVector.z)));
		} else if (zeroReferenceScript.ReferenceOrientation == "LandscapeRight") {
			zeroRefPitchAngle = Mathf.Abs((calibAngle.x * Mathf.Sign(accel.CalibrateAverageAccel.z)) + (accel.ZeroReferenceLandscapeAngle.x * Mathf.Sign(accel.ZeroReferenceLandscapeRightVector.z)));
		} else if (zeroReferenceScript.ReferenceOrientation == "LandLeftFaceUp") {
			zeroRefPitchAngle = Mathf.Abs((calibAngle.x * Mathf.Sign(accel.CalibrateAverageAccel.z)) - (accel.ZeroReferenceLandscapeAngle.x * Mathf.Sign(accel.ZeroReferenceLandscapeFaceUpVector.z)));
		} else if (zeroReferenceScript.ReferenceOrientation == "LandRightFaceUp") {
			zeroRefPitchAngle = Mathf.Abs((calibAngle.x * Mathf.Sign(accel.CalibrateAverageAccel.z)) - (accel.ZeroReferenceLandscapeAngle.x * Mathf.Sign(accel.ZeroReferenceLandscapeFaceUpVector.y)));
		} else {
			// With no matching reference orientation the raw pitch is used, and only this path can
			// be negative.
			zeroRefPitchAngle = calibAngle.x;
		}

		//check portrait up or down for providing pitch angle
		if (zeroRefPitchAngle > -45.0f && zeroRefPitchAngle <= 45.0f) {
			currentPitchAngle = zeroRefPitchAngle;
		} else if (zeroRefPitchAngle > 45.0f && zeroRefPitchAngle <= 90.0f) {
			currentPitchAngle = 90.0f - zeroRefPitchAngle;
		} else if (zeroRefPitchAngle > 90.0f && zeroRefPitchAngle <= 135.0f) {
			currentPitchAngle = zeroRefPitchAngle - 90.0f;
		} else if (zeroRefPitchAngle > 135.0f && zeroRefPitchAngle <= 180.0f) {
			currentPitchAngle = 180.0f - zeroRefPitchAngle;
		} else if (zeroRefPitchAngle > 180.0f) {
			currentPitchAngle = 180.0f - zeroRefPitchAngle;
		} else if (zeroRefPitchAngle <= -45.0f) {
			currentPitchAngle = -90.0f - zeroRefPitchAngle;
		}

		//check zero reference and subtract zero reference
		currentRollAngle = Mathf.Abs((currentRollAngle * Mathf.Sign(accel.CalibrateAverageAccel.x)) - (accel.ZeroReferenceLandscapeAngle.z * Mathf.Sign(accel.ZeroReferenceLandscapeVector.x)));
		currentPitchAngle = Mathf.Abs(currentPitchAngle);

		//display angles
		float mainAngle = 0.0f;
		float secondAngle = 0.0f;
		string unit = string.Empty;
		// The slope modes use tan of the angle. At 10°, tan is 0.1763, which gives 17.6 %, 176
		// mm/m and 2.1 in/ft. A roll near 90° gives very large values.
		switch(modeMenu.CurrentMode)
		{
			case "DegToggle":
				mainAngle = currentRollAngle;
				secondAngle = currentPitchAngle;
				unit = LocalizationManager.Instance.GetLocalizedValue("deg");
				rollAngleText.text = mainAngle.ToString("F1");
				pitchAngleText.text = secondAngle.ToString("F1");
				break;
			case "PercentageToggle":
				mainAngle = 100.0f * Mathf.Tan(Mathf.Deg2Rad * currentRollAngle);
				secondAngle = 100.0f * Mathf.Tan(Mathf.Deg2Rad * currentPitchAngle);
				unit = "%";
				rollAngleText.text = mainAngle.ToString("F1");
				pitchAngleText.text = secondAngle.ToString("F1");
				break;
			case "MilimeterPerMeterToggle":
				mainAngle = 1000.0f * Mathf.Tan(Mathf.Deg2Rad * currentRollAngle);
				secondAngle = 1000.0f * Mathf.Tan(Mathf.Deg2Rad * currentPitchAngle);
				unit = "mm/m";
				// mm/m is shown without decimals and all other modes with one decimal.
				rollAngleText.text = mainAngle.ToString("F0");
				pitchAngleText.text = secondAngle.ToString("F0");
				break;
			case "InchPerFootToggle":
				mainAngle = 12.0f * Mathf.Tan(Mathf.Deg2Rad * currentRollAngle);
				secondAngle = 12.0f * Mathf.Tan(Mathf.Deg2Rad * currentPitchAngle);
				unit = "in/ft";
				rollAngleText.text = mainAngle.ToString("F1");
				pitchAngleText.text = secondAngle.ToString("F1");
				break;
			default:
				mainAngle = currentRollAngle;
				secondAngle = currentPitchAngle;
				// The fallback unit is the literal "deg", not the localized string.
				unit = "deg";
				rollAngleText.text = mainAngle.ToString("F1");
				pitchAngleText.text = secondAngle.ToString("F1");
				break;
		}
		
		unitText.text = unit;
	}

	//update roll direction arrow
	private void UpdateRollDirArrow() {
		// In landscape right the left and right images swap, so "right" follows the screen.
		// rightDir records the active mapping. Other orientations keep the last mapping.
		if (accel.Orientation == "LandscapeLeft" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "LandscapeLeft")) {
			rightRelDirImage = rightDirImage;
			leftRelDirImage = leftDirImage;
			rightDir = true;
		} else if (accel.Orientation == "LandscapeRight" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "LandscapeRight")) {
			rightRelDirImage = leftDirImage;
			leftRelDirImage = rightDirImage;
			rightDir = false;
		}
		
		// A sign change of x starts six flicker steps on the arrow it moved toward and clears the
		// other arrow's count. The time is preset above 0.4, so the first step runs in this same
		// frame.
		if (bubbleGyro.RefAverageAccel.x > 0.0f && lastAverageAccel.x < 0.0f) {
			rightDirCount = 6;
			rollDirTime = 0.41f;
			rollDirOn = true;
			leftDirCount = 0;
		} else if (bubbleGyro.RefAverageAccel.x < 0.0f && lastAverageAccel.x > 0.0f) {
			leftDirCount = 6;
			rollDirTime = 0.41f;
			rollDirOn = true;
			rightDirCount = 0;
		}
		
		rollDirTime += Time.deltaTime;
		// Steps are at least 0.4 s apart. Starting from on, the six steps go dim, bright, dim,
		// bright, dim, bright, so the arrow ends bright.
		if (rollDirTime > 0.4 && rightDirCount > 0) {
			if (rollDirOn) {
				// All arrow colors share one RGB. The alpha is 20/255 for dim and 200/255 for
				// bright.
				rightRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
			} else {
				rightRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
			}
			leftRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
			
			rollDirOn = !rollDirOn;
			rollDirTime = 0.0f;
			rightDirCount -= 1;
			
		} else if (rollDirTime > 0.4 && leftDirCount > 0) {
			if (rollDirOn) {
				leftRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
			} else {
				leftRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
			}
			rightRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
			
			rollDirOn = !rollDirOn;
			rollDirTime = 0.0f;
			leftDirCount -= 1;
		}
		
		// Once no flicker remains, the arrow on the side of the sign of x is bright. Both are dim
		// when x is exactly zero.
		if (rightDirCount == 0 && leftDirCount == 0) {
			if (bubbleGyro.RefAverageAccel.x > 0.0f) {
				rightRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
				leftRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
			} else if (bubbleGyro.RefAverageAccel.x < 0.0f) {
				rightRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				leftRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
			} else if (bubbleGyro.RefAverageAccel.x == 0.0f) {
				rightRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				leftRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
			}
		}
	}

	/// <summary>
	/// Pitch arrows change only in the two landscape orientations, and any other orientation leaves
	/// them as they are. A y crossing is checked before a z crossing, and at most one starts per
	/// frame.
	/// </summary>
	private void UpdatePitchDirArrow() {
		if (accel.Orientation == "LandscapeLeft" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "LandscapeLeft")){
			upRelDirImage = upDirImage;
			downRelDirImage = downDirImage;
			if (bubbleGyro.RefAverageAccel.y > 0.0f && lastAverageAccel.y < 0.0f) {
				upDirCount = 6;
				pitchDirTime = 0.41f;
				pitchDirOn = true;
				downDirCount = 0;
				upRelDir = true;
			} else if (bubbleGyro.RefAverageAccel.y < 0.0f && lastAverageAccel.y > 0.0f) {
				downDirCount = 6;
				pitchDirTime = 0.41f;
				pitchDirOn = true;
				upDirCount = 0;
				upRelDir = false;
			} else if (bubbleGyro.RefAverageAccel.z > 0.0f && lastAverageAccel.z < 0.0f) {
				downDirCount = 6;
				pitchDirTime = 0.41f;
				pitchDirOn = true;
				upDirCount = 0;
				upRelDir = false;
			} else if (bubbleGyro.RefAverageAccel.z < 0.0f && lastAverageAccel.z > 0.0f) {
				upDirCount = 6;
				pitchDirTime = 0.41f;
				pitchDirOn = true;
				downDirCount = 0;
				upRelDir = true;
			}
			
			pitchDirTime += Time.deltaTime;
			if (pitchDirTime > 0.4 && upDirCount > 0) {
				if (pitchDirOn) {
					upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				} else	{
					upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
				}
				downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				
				pitchDirOn = !pitchDirOn;
				pitchDirTime = 0.0f;
				upDirCount -= 1;
				
			} else if (pitchDirTime > 0.4 && downDirCount > 0) {
				if (pitchDirOn) {
					downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				} else {
					downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
				}
				upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				
				pitchDirOn = !pitchDirOn;
				pitchDirTime = 0.0f;
				downDirCount -= 1;
			}
			
			if (upDirCount == 0 && downDirCount == 0) {
				// With y positive, z decides the arrow: negative z lights up, and zero or positive
				// z lights down.
				if (bubbleGyro.RefAverageAccel.y > 0.0f) {
					if(bubbleGyro.RefAverageAccel.z < 0.0f) {
						upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
						downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
					} else {
						downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
						upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
					}
				} else if (bubbleGyro.RefAverageAccel.y < 0.0f) {
					upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
					downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
				} else if (bubbleGyro.RefAverageAccel.y == 0.0f) {
					upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
					downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				} 
			}
			
		} else if (accel.Orientation == "LandscapeRight" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "LandscapeRight")){
			// Unlike roll, the images are not swapped here. Landscape right is mirrored by
			// inverting the y sign tests instead.
			upRelDirImage = upDirImage;
			downRelDirImage = downDirImage;
			
			if (bubbleGyro.RefAverageAccel.y < 0.0f && lastAverageAccel.y > 0.0f) {
				upDirCount = 6;
				pitchDirTime = 0.41f;
				pitchDirOn = true;
				downDirCount = 0;
				upRelDir = true;
			} else if (bubbleGyro.RefAverageAccel.y > 0.0f && lastAverageAccel.y < 0.0f) {
				downDirCount = 6;
				pitchDirTime = 0.41f;
				pitchDirOn = true;
				upDirCount = 0;
				upRelDir = false;
			} else if (bubbleGyro.RefAverageAccel.z > 0.0f && lastAverageAccel.z < 0.0f) {
				downDirCount = 6;
				pitchDirTime = 0.41f;
				pitchDirOn = true;
				upDirCount = 0;
				upRelDir = false;
			} else if (bubbleGyro.RefAverageAccel.z < 0.0f && lastAverageAccel.z > 0.0f) {
				upDirCount = 6;
				pitchDirTime = 0.41f;
				pitchDirOn = true;
				downDirCount = 0;
				upRelDir = true;
			}
			
			pitchDirTime += Time.deltaTime;
			if (pitchDirTime > 0.4 && upDirCount > 0) {
				if (pitchDirOn) {
					upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				} else	{
					upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
				}
				downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				
				pitchDirOn = !pitchDirOn;
				pitchDirTime = 0.0f;
				upDirCount -= 1;
				
			} else if (pitchDirTime > 0.4 && downDirCount > 0) {
				if (pitchDirOn) {
					downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				} else {
					downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
				}
				upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				
				pitchDirOn = !pitchDirOn;
				pitchDirTime = 0.0f;
				downDirCount -= 1;
			}
			
			if (upDirCount == 0 && downDirCount == 0) {
				if (bubbleGyro.RefAverageAccel.y < 0.0f) {
					if(bubbleGyro.RefAverageAccel.z < 0.0f) {
						upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
						downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
					} else {
						downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
						upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
					}
				} else if (bubbleGyro.RefAverageAccel.y > 0.0f) {
					upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
					downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.78431374f);
				} else if (bubbleGyro.RefAverageAccel.y == 0.0f) {
					upRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
					downRelDirImage.color = new Color (0.61960787f, 1f, 0.5882353f, 0.078431375f);
				}
			}
		}
	}
	
	/// <summary>
	/// Turning hold on clears all flicker counts and runs one arrow update, so the arrows freeze in
	/// their steady state rather than mid-flicker.
	/// </summary>
	public void HoldDisplay()
	{
		holdToggle = !holdToggle;
		if (holdToggle == true) {
			rightDirCount = 0;
			leftDirCount = 0;
			upDirCount = 0;
			downDirCount = 0;
			UpdateRollDirArrow();
			UpdatePitchDirArrow();
		}
		bubbleGyro.HoldDisplay = holdToggle;
	}

	// conditional execution of HoldDisplay
	public void AdsHoldDisplay() {
		// Ignored while another window is open.
		if (initGameScript.WindowOpen == true) {
			return;
		}

		HoldDisplay();
	}

	// override IContinueAction
	//called after watch Ads
	public void ContinueAfterOfAds() {
		// Runs the same toggle as the hold button.
		HoldDisplay();
	}

	//Get Record For Export
	public RecordItem GetRecord() {
		
		RecordItem record = new RecordItem();
		// Date and time go on two lines in local time. DateTime.Now is read once for each part.
		record.RecordDateTime = System.DateTime.Now.ToShortDateString() + "\n" + System.DateTime.Now.ToLongTimeString();
		record.Orientation = accel.BaseOrientation;
		record.MainAngle = rollAngleText.text;
		record.SecondAngle = pitchAngleText.text;
		record.Unit = unitText.text;
		
		//get main angle direction from the last roll acceleration
		if (lastAverageAccel.x > 0.0f) {
			rightRelDir = true;
		} else {
			rightRelDir = false;
		}
		
		//if arrow pointed to left absolutely
		if (rightDir == false) {
			rightRelDir = !rightRelDir;
		}
		record.MainRightDir = rightRelDir;
		record.MainLeftDir = !rightRelDir;
		
		//get second angle direction from the last pitch and face accelerations,
		//mirrored between landscape left and landscape right
		if (accel.Orientation == "LandscapeLeft" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "LandscapeLeft")) {
			// When y is exactly zero or the orientation is neither landscape, upRelDir keeps its
			// previous value, which starts as true.
			if (lastAverageAccel.y > 0.0f) {
				if (lastAverageAccel.z < 0.0f) {
					upRelDir = true;
				} else {
					upRelDir = false;
				}
			} else if (lastAverageAccel.y < 0.0f) {
				upRelDir = false;
			}
		} else if (accel.Orientation == "LandscapeRight" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "LandscapeRight")){
			if (lastAverageAccel.y < 0.0f) {
				if (lastAverageAccel.z < 0.0f) {
					upRelDir = true;
				} else {
					upRelDir = false;
				}
			} else if (lastAverageAccel.y > 0.0f) {
				upRelDir = false;
			}
		}
		
		record.SecondUpDir = upRelDir;
		record.SecondDownDir = !upRelDir;
		
		//get Zero-reference state
		record.MainZeroRelative = (ZeroRefenceButton.GetComponent<ZeroReferenceButtonScript>().ZeroRefToggle == true) ? "R" : string.Empty;
		record.SecondZeroRelative = (ZeroRefenceButton.GetComponent<ZeroReferenceButtonScript>().ZeroRefToggle == true) ? "R" : string.Empty;		
		
		return record;
	}

}
