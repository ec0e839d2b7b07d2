/*
 * Turns the vertical bubble's gyro angles into a roll reading and a pitch reading in the unit
 * chosen on the mode menu, and blinks arrow images when the reference acceleration changes sign.
 * After a one-time lookup on its first frame, Update, unless the display is held, recomputes the
 * angles, refreshes the roll and pitch arrows, and then stores the current reading for the next
 * frame's sign tests. Readings are corrected by zero-reference angles held on the Accel3D
 * component, chosen by the reference orientation of the zero-reference button. HoldDisplay freezes
 * this loop and tells the gyro, and GetRecord copies the shown text and arrow directions into a
 * RecordItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class VerticalAnglePanelScript : MonoBehaviour, IContinueAction {

	public GameObject VerticalBubble;
	public GameObject ModeMenuPanel;
	public GameObject BoughtOrAdsPanel;
	public Button ZeroRefenceButton;

	private ModeMenuScript modeMenu;
	private bool isInit;
	private VerticalBubbleGyro verticalBubbleGyro;
	/// <summary>
	/// When true, Update skips all angle and arrow refreshes, so the shown values freeze;
	/// HoldDisplay toggles it.
	/// </summary>
	private bool holdToggle;
	private Text rollAngleText;
	private Text unitText;
    private Text pitchAngleText;
	private InitGame initGameScript;
	private Image rightDirImage;
	private Image leftDirImage;
	private Image upDirImage;
	private Image downDirImage;
	/// <summary>
	/// Reference acceleration from the previous frame; the arrow methods compare its signs with the
	/// current reading to detect a tilt crossing level.
	/// </summary>
	private Vector3 lastAverageAccel;
	/// <summary>
	/// Remaining blink steps for the right and left roll arrows; each step toggles one arrow once,
	/// at most about every 0.4 s.
	/// </summary>
	private int rightDirCount;
	private int leftDirCount;
	/// <summary>
	/// Seconds since the last roll blink step; the pitch fields below work the same way for the up
	/// and down arrows.
	/// </summary>
	private float rollDirTime;
	/// <summary>
	/// Decides whether the next blink step draws the arrow faint (true) or strong (false).
	/// </summary>
	private bool rollDirOn;
    private int upDirCount;
    private int downDirCount;
    private float pitchDirTime;
    private bool pitchDirOn;
    private Accel3D accel;
    private VerticalZeroReferenceScript zeroReferenceScript;
    /// <summary>
    /// Images currently treated as right, left, up and down; UpdateRollDirArrow swaps the roll pair
    /// when the device is upside down in portrait.
    /// </summary>
    private Image rightRelDirImage;
    private Image leftRelDirImage;
    private Image upRelDirImage;
    private Image downRelDirImage;
    /// <summary>
    /// rightDir starts false, is set true by the portrait-up mapping and set false by the swapped
    /// mapping; rightRelDir and upRelDir hold the directions written into records.
    /// </summary>
    private bool rightDir;
    private bool rightRelDir;
    private bool upDir;
    private bool upRelDir;
    /// <summary>
    /// Last computed angles in degrees after the zero-reference correction; both end non-negative.
    /// </summary>
    private float currentRollAngle;
    private float currentPitchAngle;

	/// <summary>
	/// Stays at its last value while the display is held, because only UpdateDisplayAngle writes
	/// it.
	/// </summary>
	public float CurrentRollAngle { get { return currentRollAngle; } }

	// Use this for initialization
	void Start() {
		isInit = false;

		holdToggle = false;

		rollAngleText = this.transform.Find("AngleText").GetComponent<Text>();
		unitText = this.transform.Find("UnitText").GetComponent<Text>();
        pitchAngleText = this.transform.Find("Angle2Text").GetComponent<Text>();
		initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();
		rightDirImage = transform.Find("RightDirImage").GetComponent<Image>();
		leftDirImage = transform.Find("LeftDirImage").GetComponent<Image>();
		upDirImage = transform.Find("UpDirImage").GetComponent<Image>();
		downDirImage = transform.Find("DownDirImage").GetComponent<Image>();
        rightRelDirImage = rightDirImage;
        leftRelDirImage = leftDirImage;
        upRelDirImage = upDirImage;
        downRelDirImage = downDirImage;
		// Both roll counts start at 6, so shortly after start the right arrow blinks through six
		// steps and then the left arrow through six before the steady colours take over; the pitch
		// counts start at 0.
		rightDirCount = 6;
		leftDirCount = 6;
        rollDirTime = 0;
        rollDirOn = false;
        upDirCount = 0;
        downDirCount = 0;
        pitchDirTime = 0;
        pitchDirOn = false;
        // Defaults that GetRecord keeps when the acceleration signs do not decide a direction.
        rightRelDir = true;
        upRelDir = true;
        rightDir = false;
        upDir = false;
        if (accel == null) {
            accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
        }
        zeroReferenceScript = ZeroRefenceButton.GetComponent<VerticalZeroReferenceScript>();
        currentRollAngle = 0;
        currentPitchAngle = 0;
	}
	
	// Update is called once per frame
	void Update() {
		// Components on other objects are fetched on the first frame, and seeding lastAverageAccel
		// with the current reading means that frame sees no sign change.
		if (!isInit) {
			modeMenu = ModeMenuPanel.GetComponent<ModeMenuScript>();
			verticalBubbleGyro = VerticalBubble.GetComponent<VerticalBubbleGyro>();
			lastAverageAccel = verticalBubbleGyro.RefAverageAccel;
			isInit = true;
		}

		if (!holdToggle) {
			UpdateDisplayAngle();
			UpdateRollDirArrow();
            UpdatePitchDirArrow();
			// Must run after both arrow methods, which compare the new reading with this previous
			// one; updating it first would hide every crossing.
			lastAverageAccel = verticalBubbleGyro.RefAverageAccel;
		}
	}

	/// <summary>
	/// Roll is the tilt of angle.x or angle.z away from 90. Pitch is angle.y, zero-corrected for
	/// portrait references and folded to the nearest quarter turn. Roll is then zero-corrected for
	/// every reference: roll 10 with a negative calibrated y and a zero angle of 2 signed positive
	/// gives |-10 - 2| = 12. Both results are then written in the selected unit.
	/// </summary>
	public void UpdateDisplayAngle() {
        // With angle.y strictly between 45 and 135, roll is the distance of angle.x from 90, so 80
        // and 100 both give 10; otherwise angle.z is used the same way.
        var angle = verticalBubbleGyro.Angle;
        // roll角を求める
        if (angle.y > 45.0f && angle.y < 135.0) //開いた角度が45度から135度である場合
        {
            if (angle.x <= 90.0f) //進行方向が後方の場合
            {
                currentRollAngle = 90.0f - angle.x;
            }
            else if (angle.x > 90.0f) //進行方向が前側の場合
            {
                currentRollAngle = angle.x - 90.0f;
            }
        }
        else if (angle.z <= 90.0f)  //傾きが前後方向の場合
        {
            currentRollAngle = 90.0f - angle.z;
        }
        else if (angle.z > 90.0f)  //進行方向が前側の場合
        {
            currentRollAngle = angle.z - 90.0f;
        }
		// pitch角を求める
        float angleY;
        // For portrait references, the gyro's y angle and the stored zero angle are each signed by
        // an axis of the calibrated and reference vectors before subtracting: y 30 and zero 10,
        // both signs positive, give 20. Mathf.Sign treats zero as positive. Any other reference
        // uses angle.y unchanged.
        if(zeroReferenceScript.ReferenceOrientation == "PortraitUp"){ //準拠方向縦の場合
            angleY = Mathf.Abs((angle.y * Mathf.Sign(accel.CalibrateAverageAccel.z)) - (accel.ZeroReferencePortraitAngle.y * Mathf.Sign(accel.ZeroReferencePortraitUpVector.z)));
        }
        else if(zeroReferenceScript.ReferenceOrientation == "PortraitDown"){
             angleY = Mathf.Abs((angle.y * Mathf.Sign(accel.CalibrateAverageAccel.z)) - (accel.ZeroReferencePortraitAngle.y * Mathf.Sign(accel.ZeroReferencePortraitDownVector.x)));
        }
        else if(zeroReferenceScript.ReferenceOrientation == "PortraitUpFaceUp"){
            angleY = Mathf.Abs((angle.y * Mathf.Sign(accel.CalibrateAverageAccel.z)) - (accel.ZeroReferencePortraitAngle.y * Mathf.Sign(accel.ZeroReferencePortraitFaceUpVector.z)));
        }
        else if(zeroReferenceScript.ReferenceOrientation == "PortraitDownFaceUp"){
            angleY = Mathf.Abs((angle.y * Mathf.Sign(accel.CalibrateAverageAccel.z)) - (accel.ZeroReferencePortraitAngle.y * Mathf.Sign(accel.ZeroReferencePortraitFaceUpVector.z)));
        }
        else{ //準拠方向が横の場合
            angleY = angle.y;
        }
        // y角を調整
        if (angleY > -45.0f && angleY <= 45.0f)
        {
            // The chain folds angleY into a small tilt from the nearest quarter turn: 60 gives 30,
            // 100 gives 10, 150 gives 30, 200 gives -20, 240 gives 30, 300 gives -30 and -60 gives
            // -30; the sign is dropped afterwards.
            currentPitchAngle = angleY; 
        }
        else if (angleY > 45.0f && angleY <= 90.0f) //時計回り90°
        {
            currentPitchAngle = 90.0f - angleY;
        }
        else if (angleY > 90.0f && angleY <= 135.0f) //時計回り180°
        {
            currentPitchAngle = angleY - 90.0f;
        }
        else if (angleY > 135.0f && angleY <= 180.0f) //時計回り270°
        {
            currentPitchAngle = 180.0f - angleY;
        }
        else if (angleY > 180.0f && angleY <= 225.0f) //時計回り360°
        {
            currentPitchAngle = 180.0f - angleY;
        }
        else if (angleY > 225.0f && angleY <= 270.0f) //時計回り450°
        {
            currentPitchAngle = 270.0f - angleY;
        }
        else if (angleY > 270.0f) //時計回り450°以上
        {
            currentPitchAngle = 270.0f - angleY;
        }
        else if(angleY <= -45.0f){
            currentPitchAngle = -90.0f - angleY;
        }
        // 準拠する方向によってroll角を修正
        currentRollAngle = Mathf.Abs((currentRollAngle * Mathf.Sign(accel.CalibrateAverageAccel.y)) - (accel.ZeroReferencePortraitAngle.z * Mathf.Sign(accel.ZeroReferencePortraitVector.y)));
        // 絶対値を取って整形
        currentPitchAngle = Mathf.Abs(currentPitchAngle);
        
		float mainAngle = 0.0f;
        float secondAngle = 0.0f;
		string unit = string.Empty;
		// Degrees are shown to one decimal. The slope modes scale the tangent of the angle, so 45°
		// reads 100.0 %, 12.0 in/ft or 1000 mm/m, with mm/m rounded to whole numbers. The default
		// case shows degrees with the literal unit "deg" rather than the localized one.
		switch(modeMenu.CurrentMode) {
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
			unit = "deg";
			rollAngleText.text = mainAngle.ToString("F1");
            pitchAngleText.text = secondAngle.ToString("F1");
			break;
		}

		unitText.text = unit;
	}

	/// <summary>
	/// Keeps the right and left arrows in step with roll. In portrait up or portrait down,
	/// including face up on that base, it picks the image mapping; any other orientation keeps the
	/// previous mapping and rightDir.
	/// </summary>
	private void UpdateRollDirArrow() {
		if(accel.Orientation == "PortraitUp" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "PortraitUp")){
			rightRelDirImage = rightDirImage;
			leftRelDirImage = leftDirImage;
            rightDir = true;
		} else if(accel.Orientation == "PortraitDown" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "PortraitDown")){
			rightRelDirImage = leftDirImage;
			leftRelDirImage = rightDirImage;
            rightDir = false;
		}
		
		// 右方向
		if(verticalBubbleGyro.RefAverageAccel.y > 0 && lastAverageAccel.y < 0) {
			// y rising from below zero to above zero starts six right-arrow blink steps and
			// cancels the left ones; a reading of exactly zero on either frame is not a crossing.
			// rollDirTime starts above 0.4, so the first step fires in this same call.
			rightDirCount = 6;
			rollDirTime = 0.41f;
			rollDirOn = true;
			leftDirCount = 0;
		}
		// 左方向
		else if(verticalBubbleGyro.RefAverageAccel.y < 0 && lastAverageAccel.y > 0) {
			leftDirCount = 6;
			rollDirTime = 0.41f;
			rollDirOn = true;
			rightDirCount = 0;
		}

		// The timer accumulates every frame, so a step fires on the first frame more than 0.4 s
		// after the previous step.
		rollDirTime += Time.deltaTime;
		
		// Right steps run before any left ones. On each step, rollDirOn true draws the arrow at
		// low alpha and false at high alpha, and the other arrow is dimmed. Six steps from a
		// crossing give faint, strong, faint, strong, faint, strong over about 2 s.
		if(rollDirTime > 0.4 && rightDirCount > 0) {
			if(rollDirOn){
				rightRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
			} else {
				rightRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
			}
			leftRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
			rollDirOn = !rollDirOn;
			rollDirTime = 0.0f;
			--rightDirCount;
		} else if(rollDirTime > 0.4 && leftDirCount > 0) {
			if(rollDirOn){
				leftRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
			} else {
				leftRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
			}
            rightRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
            rollDirOn = !rollDirOn;
			rollDirTime = 0.0f;
			--leftDirCount;
		}

        // With no blinks pending, the arrow on the side of the y sign is drawn strong and the
        // other faint, and a y of exactly zero dims both. This also runs in the same call as the
        // last blink step.
        if (rightDirCount == 0 && leftDirCount == 0) {
            if (verticalBubbleGyro.RefAverageAccel.y > 0)
            {
                rightRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                leftRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
            }
            else if (verticalBubbleGyro.RefAverageAccel.y < 0)
            {
                rightRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                leftRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
            }
            else if(verticalBubbleGyro.RefAverageAccel.y == 0) {
                rightRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                leftRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
            }
        }
	}

    /// <summary>
    /// Does the same for the up and down arrows using x and z crossings. It acts only in portrait
    /// up or portrait down, including face up on that base; in any other orientation it changes
    /// nothing and pitchDirTime does not advance.
    /// </summary>
    private void UpdatePitchDirArrow()
    {
        if (accel.Orientation == "PortraitUp" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "PortraitUp"))
        {
            upRelDirImage = upDirImage;
            downRelDirImage = downDirImage;
            // 上向き方向
            if (verticalBubbleGyro.RefAverageAccel.x < 0 && lastAverageAccel.x > 0)
            {
                // In portrait up, x falling below zero means up and rising above zero means down.
                // Only when x did not cross are z crossings checked, with z rising meaning down
                // and z falling meaning up. These branches also set upRelDir.
                upDirCount = 6;
                pitchDirTime = 0.41f;
                pitchDirOn = true;
                downDirCount = 0;
                upRelDir = true;
            }
            // 下向き方向
            else if (verticalBubbleGyro.RefAverageAccel.x > 0 && lastAverageAccel.x < 0)
            {
                downDirCount = 6;
                pitchDirTime = 0.41f;
                pitchDirOn = true;
                upDirCount = 0;
                upRelDir = false;
            }
            else if (verticalBubbleGyro.RefAverageAccel.z > 0 && lastAverageAccel.z < 0)
            {
                downDirCount = 6;
                pitchDirTime = 0.41f;
                pitchDirOn = true;
                upDirCount = 0;
                upRelDir = false;
            }
            else if (verticalBubbleGyro.RefAverageAccel.z < 0 && lastAverageAccel.z > 0)
            {
                upDirCount = 6;
                pitchDirTime = 0.41f;
                pitchDirOn = true;
                downDirCount = 0;
                upRelDir = true;
            }

            pitchDirTime += Time.deltaTime;

            if (pitchDirTime > 0.4 && upDirCount > 0)
            {
                if (pitchDirOn)
                {
                    upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                }
                else
                {
                    upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                }
                downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                pitchDirOn = !pitchDirOn;
                pitchDirTime = 0.0f;
                --upDirCount;
            }
            else if (pitchDirTime > 0.4 && downDirCount > 0)
            {
                if (pitchDirOn)
                {
                    downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                }
                else
                {
                    downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                }
                upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                pitchDirOn = !pitchDirOn;
                pitchDirTime = 0.0f;
                --downDirCount;
            }

            // Steady state in portrait up: a negative x shows up only if z is also negative and
            // otherwise shows down, a positive x shows down, and a zero x dims both.
            if (upDirCount == 0 && downDirCount == 0)
            {
                if (verticalBubbleGyro.RefAverageAccel.x < 0)
                {
                    if (verticalBubbleGyro.RefAverageAccel.z < 0)
                    {
                        upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                        downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                    }
                    else
                    {
                        downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                        upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                    }
                }
                else if (verticalBubbleGyro.RefAverageAccel.x > 0)
                {
                    upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                    downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                }
                else if (verticalBubbleGyro.RefAverageAccel.x == 0)
                {
                    upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                    downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                }
            }
        }
        else if (accel.Orientation == "PortraitDown" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "PortraitDown"))
        {
            // Portrait down reverses the x tests and keeps the z tests. Unlike the portrait-up
            // branch it leaves upRelDir untouched, and the up and down images are never swapped.
            upRelDirImage = upDirImage;
            downRelDirImage = downDirImage;
            // 上向き方向
            if (verticalBubbleGyro.RefAverageAccel.x > 0 && lastAverageAccel.x < 0)
            {
                upDirCount = 6;
                pitchDirTime = 0.41f;
                pitchDirOn = true;
                downDirCount = 0;
            }
            // 下向き方向
            else if (verticalBubbleGyro.RefAverageAccel.x < 0 && lastAverageAccel.x > 0)
            {
                downDirCount = 6;
                pitchDirTime = 0.41f;
                pitchDirOn = true;
                upDirCount = 0;
            }
            else if (verticalBubbleGyro.RefAverageAccel.z > 0 && lastAverageAccel.z < 0)
            {
                downDirCount = 6;
                pitchDirTime = 0.41f;
                pitchDirOn = true;
                upDirCount = 0;
            }
            else if (verticalBubbleGyro.RefAverageAccel.z < 0 && lastAverageAccel.z > 0)
            {
                upDirCount = 6;
                pitchDirTime = 0.41f;
                pitchDirOn = true;
                downDirCount = 0;
            }

            pitchDirTime += Time.deltaTime;

            if (pitchDirTime > 0.4 && upDirCount > 0)
            {
                if (pitchDirOn)
                {
                    upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                }
                else
                {
                    upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                }
                downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                pitchDirOn = !pitchDirOn;
                pitchDirTime = 0.0f;
                --upDirCount;
            }
            else if (pitchDirTime > 0.4 && downDirCount > 0)
            {
                if (pitchDirOn)
                {
                    downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                }
                else
                {
                    downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                }
                upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                pitchDirOn = !pitchDirOn;
                pitchDirTime = 0.0f;
                --downDirCount;
            }

            // The steady state mirrors portrait up with the x sign reversed, so a positive x shows
            // up only when z is negative.
            if (upDirCount == 0 && downDirCount == 0)
            {
                if (verticalBubbleGyro.RefAverageAccel.x > 0)
                {
                    if (verticalBubbleGyro.RefAverageAccel.z < 0)
                    {
                        upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                        downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                    }
                    else
                    {
                        downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                        upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                    }
                }
                else if (verticalBubbleGyro.RefAverageAccel.x < 0)
                {
                    upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                    downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.78431374f);
                }
                else if (verticalBubbleGyro.RefAverageAccel.x == 0)
                {
                    upRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                    downRelDirImage.color = new Color(0.61960787f, 1.0f, 0.5882353f, 0.078431375f);
                }
            }
        }
        
    }

	/// <summary>
	/// Each call flips hold and passes the new state to the gyro. Entering hold clears every blink
	/// count and refreshes the arrows once, so, unless that call sees a crossing, they show the
	/// steady colours for the current signs. Update stops calling the arrow methods while the
	/// display is held.
	/// </summary>
	public void HoldDisplay() {
		holdToggle = !holdToggle;

		if(holdToggle) {
            rightDirCount = 0;
            leftDirCount = 0;
            upDirCount = 0;
            downDirCount = 0;
            UpdateRollDirArrow();
            UpdatePitchDirArrow();
		}

		verticalBubbleGyro.HoldDisplay = holdToggle;
	}

	/// <summary>
	/// Ignored while InitGame reports a window open; otherwise it is the same toggle.
	/// </summary>
	public void AdsHoldDisplay() {
		if(initGameScript.WindowOpen) { return; }
		HoldDisplay ();
	}

	/// <summary>
	/// IContinueAction entry point; it toggles hold without checking for an open window.
	/// </summary>
	public void ContinueAfterOfAds() {
		HoldDisplay ();
	}

    // Record追加用関数
    public RecordItem GetRecord() {
        // Builds the record from the text as currently shown, so values, rounding and unit match
        // the display. It adds the short date and long time on two lines in the current culture's
        // format, and the base orientation.
        RecordItem item = new RecordItem();
        item.RecordDateTime = System.DateTime.Now.ToShortDateString() + "\n" + System.DateTime.Now.ToLongTimeString();
        item.Orientation = accel.BaseOrientation;
        item.MainAngle = rollAngleText.text;
        item.SecondAngle = pitchAngleText.text;
        item.Unit = unitText.text;

        // Right or left comes from the sign of the last stored y reading, and a zero y keeps the
        // field's previous value. When rightDir is false, as after the portrait-down swap, the
        // result is inverted.
        if (lastAverageAccel.y > 0)
        {
            rightRelDir = true;
        }
        else if (lastAverageAccel.y < 0)
        {
            rightRelDir = false;
        }
        if (!rightDir) { rightRelDir = !rightRelDir; }
        item.MainRightDir = rightRelDir;
        item.MainLeftDir = !rightRelDir;

        // Up or down follows the same steady-state rule as UpdatePitchDirArrow for the current
        // orientation; a zero x or any non-portrait orientation keeps the previous upRelDir.
        if (accel.Orientation == "PortraitUp" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "PortraitUp")) {
            if (lastAverageAccel.x < 0) {
                if(lastAverageAccel.z < 0) { upRelDir = true; }
                else { upRelDir = false; }
            } else if (lastAverageAccel.x > 0) {
                upRelDir = false;
            }
        } else if(accel.Orientation == "PortraitDown" || (accel.Orientation == "FaceUp" && accel.BaseOrientation == "PortraitDown")) {
            if (lastAverageAccel.x > 0) {
                if (lastAverageAccel.z < 0) { upRelDir = true; }
                else { upRelDir = false; }
            } else if (lastAverageAccel.x < 0) {
                upRelDir = false;
            }
        }

        item.SecondUpDir = upRelDir;
        item.SecondDownDir = !upRelDir;
        // Both values get the marker "R" while the zero-reference toggle on ZeroRefenceButton is
        // on, and an empty string otherwise.
        item.MainZeroRelative = ZeroRefenceButton.GetComponent<ZeroReferenceButtonScript>().ZeroRefToggle ? "R" : string.Empty;
        item.SecondZeroRelative = ZeroRefenceButton.GetComponent<ZeroReferenceButtonScript>().ZeroRefToggle ? "R" : string.Empty;
        return item;
    }
}
