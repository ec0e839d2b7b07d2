/*
 * Runs a ten-step accelerometer calibration window as a state machine that advances once per
 * frame. Each step shows a localized prompt and plays a phone animation, and the calibrate button
 * is enabled only while Accel3D reports the orientation for that step. SetCalibrate begins a
 * one-second warm-up, followed by two seconds of sampling AverageAccel on every frame; the samples
 * are summed, normalized and stored for the step. Steps come in pairs per orientation, and
 * SkipCalibrate jumps over a whole pair. After step ten the vectors go to Accel3D.SetCalibrate, a
 * final message shows for three seconds, and Close restores the settings UI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class CalibrateProccessWindowScript : MonoBehaviour
{
	public GameObject CalibrateStateOnToggle;

	public GameObject CalibrateText;
	public GameObject CalibrateButton;
	public GameObject SkipButton;
	public GameObject Phone;

	public GameObject CameraManagerObj;

	public GameObject SettingsWindowPanel;
	public GameObject SettingsButtonPanel;
	public GameObject MainWindowPanel;
	public GameObject VerticalWindowPanel;

	public GameObject CalibratePanel;
	public GameObject CalibrateTextPanel;

	public GameObject RecordShowButton;

	public GameObject OrientationLockButton;

	public Button ZeroReferenceButton;
	public Button VerticalZeroReferenceButton;

	public GameObject OrientationTogglePanel;

	PhoneAnimScript phoneAnimScript;
	CameraManager camaraManager;
	MainWindowPanelScript mainWindowPanelScript;
	VerticalWindowPanelScript verticalWindowPanelScript;

	InitGame initGameScript;

	Accel3D accel;

	/// <summary>
	/// Holds one unit direction per step, indexed by calibrateStep from 0 to 9; skipped steps stay
	/// Vector3.zero from OnEnable.
	/// </summary>
	Vector3[] calibrateVectorArray;

	/// <summary>
	/// Current step from 0 to 9, where reaching 10 ends the run; even values are the first step of
	/// an orientation pair.
	/// </summary>
	int calibrateStep;
	List<Vector3> calibrateVectorList;

	Toggle calibrateToggle;

	Text calibrateText;
	Button calibrateButton;
	Button skipButton;

	int dirCount;

	TextEffectScript calibrateTextEffectScript;

	float elapsedEffectTime;

	/// <summary>
	/// Blink phase for ActivateEffect, flipped on each toggle change.
	/// </summary>
	bool dirOn;
	string[] textArray;

	bool isInit;

	/// <summary>
	/// Normal flow is INIT, STARTING, then (after SetCalibrate) PRE_PROCCESSING, PROCCESSING,
	/// ENDING_PROCCESSING, and either back to INIT or on to FINISHING and FINISHED.
	/// </summary>
	private enum State
	{
		CALIBRATE_INIT,
		CALIBRATE_STARTING,
		CALIBRATE_PRE_PROCCESSING,
		CALIBRATE_PROCCESSING,
		CALIBRATE_ENDING_PROCCESSING,
		CALIBRATE_FINISHING,
		CALIBRATE_FINISHED
	};

	float pauseTime;
	float elapsedPauseTime;

	float finishTime;
	float elapsedFinishTime;

	float preproccessingTime;
	float elapsedPreproccessingTime;

	float proccessingTime;
	float elapsedProccessingTime;

	/// <summary>
	/// Holds the visibility of RecordShowButton when the window opened, so Close can restore it.
	/// </summary>
	bool IsEnabledRecordShowButton;

	State state;
	/// <summary>
	/// Number of STARTING frames that re-issue the step's phone animation; INIT resets it to 4.
	/// </summary>
	int animationCicleCount;

	/// <summary>
	/// Runs each time the window is shown, so every run restarts at step 0 with zeroed vectors and
	/// timers. It also marks InitGame as calibrating, hides the record button, switches the
	/// orientation lock off through its own OnClick if it was on, forces automatic orientation, and
	/// resets both zero-reference buttons.
	/// </summary>
	void OnEnable()
	{
		initGameScript = GameObject.Find("InitGame").GetComponent<InitGame>();

		calibrateVectorArray = new Vector3[10];
		for (int i = 0; i < 10; i++)
		{
			calibrateVectorArray[i] = Vector3.zero;
		}

		calibrateStep = 0;

		// All durations are in seconds and are compared against accumulated Time.deltaTime: 3 s
		// for the final message, 1 s warm-up, 2 s sampling, and a 2 s pause set after each step.
		pauseTime = 0f;
		elapsedPauseTime = 0f;

		finishTime = 3f;
		elapsedFinishTime = 0f;

		preproccessingTime = 1f;
		elapsedPreproccessingTime = 0f;

		proccessingTime = 2f;
		elapsedProccessingTime = 0f;

		phoneAnimScript = Phone.GetComponent<PhoneAnimScript>();

		state = State.CALIBRATE_INIT;
		phoneAnimScript.SetIdle();

		initGameScript.Calibrating = true;

		animationCicleCount = 3;

		IsEnabledRecordShowButton = RecordShowButton.activeSelf;

		RecordShowButton.SetActive(false);

		if(OrientationLockButton.GetComponent<OrientationLockButtonScript>().IsEnabled)
		{
			OrientationLockButton.GetComponent<OrientationLockButtonScript>().OnClick();
		}

		OrientationLockButton.SetActive(false);

		OrientationTogglePanel.GetComponent<OrientationSettingsScript>().OrientationType = "AutomaticToggle";

		ZeroReferenceButton.GetComponent<ZeroReferenceScript>().ResetState();

		VerticalZeroReferenceButton.GetComponent<VerticalZeroReferenceScript>().ResetState();
	}

	// Use this for initialization
	void Start()
	{
		// Start runs only on the first activation, so components and the ten localized prompts are
		// cached once and reused on later openings.
		accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
		camaraManager = CameraManagerObj.GetComponent<CameraManager>();

		calibrateButton = CalibrateButton.GetComponent<Button>();
		skipButton = SkipButton.GetComponent<Button>();

		mainWindowPanelScript = MainWindowPanel.GetComponent<MainWindowPanelScript>();
		verticalWindowPanelScript = VerticalWindowPanel.GetComponent<VerticalWindowPanelScript>();

		calibrateToggle = CalibrateStateOnToggle.GetComponent<Toggle>();
		// The toggle is only a visual indicator that code drives; the user cannot change it.
		calibrateToggle.interactable = false;
		calibrateText = CalibrateText.GetComponent<Text>();
		calibrateTextEffectScript = calibrateText.GetComponent<TextEffectScript>();

		calibrateVectorList = new List<Vector3>();

		textArray = new string[10];
		textArray[0] = LocalizationManager.Instance.GetLocalizedValue("calibrate_1");
		textArray[1] = LocalizationManager.Instance.GetLocalizedValue("calibrate_2");
		textArray[2] = LocalizationManager.Instance.GetLocalizedValue("calibrate_3");
		textArray[3] = LocalizationManager.Instance.GetLocalizedValue("calibrate_4");
		textArray[4] = LocalizationManager.Instance.GetLocalizedValue("calibrate_5");
		textArray[5] = LocalizationManager.Instance.GetLocalizedValue("calibrate_6");
		textArray[6] = LocalizationManager.Instance.GetLocalizedValue("calibrate_7");
		textArray[7] = LocalizationManager.Instance.GetLocalizedValue("calibrate_8");
		textArray[8] = LocalizationManager.Instance.GetLocalizedValue("calibrate_9");
		textArray[9] = LocalizationManager.Instance.GetLocalizedValue("calibrate_10");

		isInit = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (!isInit)
		{
			isInit = true;
			state = State.CALIBRATE_INIT;
		}

		// INIT prepares a step within a single frame and moves straight on to STARTING.
		if (state == State.CALIBRATE_INIT)
		{
			calibrateVectorList.Clear();

			calibrateButton.interactable = true;
			skipButton.interactable = true;

			// Skip is allowed only on the first step of a pair. SkipCalibrate adds 2, so step 2
			// skipped goes to step 4 and both landscape-left vectors stay zero.
			if (calibrateStep % 2 == 0)
			{
				skipButton.interactable = true;
			}
			else
			{
				skipButton.interactable = false;
			}

			calibrateText.text = textArray[calibrateStep];

			calibrateTextEffectScript.FadeIn();

			calibrateToggle.isOn = false;

			// Steps 0 to 5 (face up and landscape) use panels along the top and bottom edges.
			// Steps 6 to 9 (portrait) rotate both panels 90 degrees and dock them on the left and
			// right edges.
			if (calibrateStep <= 5)
			{

				RectTransform calibrateTextPanelTransform = CalibrateTextPanel.GetComponent<RectTransform>();
				calibrateTextPanelTransform.sizeDelta = new Vector2(784, 77);
				calibrateTextPanelTransform.rect.Set(0, 0, 784, 77);
				calibrateTextPanelTransform.anchorMin = new Vector2(0.5f, 1f);
				calibrateTextPanelTransform.anchorMax = new Vector2(0.5f, 1f);
				calibrateTextPanelTransform.anchoredPosition = new Vector2(0, -43);
				calibrateTextPanelTransform.transform.rotation = Quaternion.Euler(0, 0, 0);

				RectTransform calibratePanelTransform = CalibratePanel.GetComponent<RectTransform>();
				calibratePanelTransform.anchorMin = new Vector2(0.5f, 0f);
				calibratePanelTransform.anchorMax = new Vector2(0.5f, 0f);
				calibratePanelTransform.anchoredPosition = new Vector2(0, 55);
				calibratePanelTransform.transform.rotation = Quaternion.Euler(0, 0, 0);
			}
			else
			{
				RectTransform calibrateTextPanelTransform = CalibrateTextPanel.GetComponent<RectTransform>();
				calibrateTextPanelTransform.sizeDelta = new Vector2(475, 120);
				calibrateTextPanelTransform.rect.Set(0, 0, 475, 120);
				calibrateTextPanelTransform.anchorMin = new Vector2(0f, 0.5f);
				calibrateTextPanelTransform.anchorMax = new Vector2(0f, 0.5f);
				calibrateTextPanelTransform.anchoredPosition = new Vector2(62, 0);
				calibrateTextPanelTransform.transform.rotation = Quaternion.Euler(0, 0, 90f);

				RectTransform calibratePanelTransform = CalibratePanel.GetComponent<RectTransform>();
				calibratePanelTransform.anchorMin = new Vector2(1, 0.5f);
				calibratePanelTransform.anchorMax = new Vector2(1, 0.5f);
				calibratePanelTransform.anchoredPosition = new Vector2(-53, 0);
				calibratePanelTransform.transform.rotation = Quaternion.Euler(0, 0, 90f);
			}

			state = State.CALIBRATE_STARTING;
			animationCicleCount = 4;
		}
		else if (state == State.CALIBRATE_STARTING)
		{
			// The button tracks the live orientation every frame. This state ends only through
			// SetCalibrate or SkipCalibrate.
			ValidateOrientation();

			// The animation cross-fade is triggered again on the first four frames of the step
			// only.
			if (animationCicleCount > 0)
			{
				switch (calibrateStep)
				{
					case 0:
						phoneAnimScript.SetFaceUp0();
						break;
					case 1:
						phoneAnimScript.SetFaceUp180();
						break;
					case 2:
						phoneAnimScript.SetLandscapeLeft0();
						break;
					case 3:
						phoneAnimScript.SetLandscapeLeft180();
						break;
					case 4:
						phoneAnimScript.SetLandscapeRight0();
						break;
					case 5:
						phoneAnimScript.SetLandscapeRight180();
						break;
					case 6:
						phoneAnimScript.SetPortraitUp0();
						break;
					case 7:
						phoneAnimScript.SetPortraitUp180();
						break;
					case 8:
						phoneAnimScript.SetPortraitDown0();
						break;
					case 9:
						phoneAnimScript.SetPortraitDown180();
						break;
					default:
						phoneAnimScript.SetIdle();
						break;
				}

				animationCicleCount--;
			}
		}
		else if (state == State.CALIBRATE_PRE_PROCCESSING)
		{
			// Both buttons are disabled so neither SetCalibrate nor SkipCalibrate can be triggered
			// from the UI during measurement.
			calibrateButton.interactable = false;
			skipButton.interactable = false;
			
			ActivateEffect();
			elapsedPreproccessingTime += Time.deltaTime;

			// After the warm-up the sample list is cleared, so only samples from the two-second
			// window count.
			if (elapsedPreproccessingTime > preproccessingTime)
			{
				state = State.CALIBRATE_PROCCESSING;
				elapsedProccessingTime = 0f;
				calibrateVectorList.Clear();
			}
		}
		else if (state == State.CALIBRATE_PROCCESSING)
		{
			ActivateEffect();
			// One sample is taken per frame, so the sample count depends on frame rate; at 60 fps
			// there are about 120.
			calibrateVectorList.Add(accel.AverageAccel);

			elapsedProccessingTime += Time.deltaTime;

			if (elapsedProccessingTime > proccessingTime)
			{
				DisableEffect(true);

				// Summing and then normalizing gives the direction of the mean. For example,
				// samples (0,0,-1) and (0,0.2,-1) sum to (0,0.2,-2), which normalizes to about
				// (0,0.0995,-0.995).
				calibrateVectorArray[calibrateStep] = Vector3.zero;
				foreach (Vector3 vect in calibrateVectorList)
				{
					calibrateVectorArray[calibrateStep] += vect;
				}
				calibrateVectorArray[calibrateStep] = calibrateVectorArray[calibrateStep].normalized;

				state = State.CALIBRATE_ENDING_PROCCESSING;

				// Gives the prompt two seconds to fade out before the next step starts.
				pauseTime = 2f;
				elapsedPauseTime = 0f;
			}
		}
		else if (state == State.CALIBRATE_ENDING_PROCCESSING)
		{
			calibrateTextEffectScript.FadeOut();
			elapsedPauseTime += Time.deltaTime;

			if (elapsedPauseTime > pauseTime)
			{
				calibrateStep++;

				// The count lands exactly on 10 because single steps add 1 and the skip button,
				// which adds 2, is only interactable on even steps.
				if (calibrateStep == 10)
				{
					state = State.CALIBRATE_FINISHING;
				}
				else
				{
					state = State.CALIBRATE_INIT;
				}
			}
		}
		else if (state == State.CALIBRATE_FINISHING)
		{
			// All ten vectors are handed over in one call, and this state lasts a single frame.
			accel.SetCalibrate(calibrateVectorArray);

			calibrateButton.interactable = false;
			skipButton.interactable = false;

			calibrateText.text = LocalizationManager.Instance.GetLocalizedValue("calibrate_11");
			calibrateTextEffectScript.FadeIn();

			state = State.CALIBRATE_FINISHED;
		}
		else if (state == State.CALIBRATE_FINISHED)
		{
			// Close deactivates this GameObject, which stops Update from running.
			elapsedFinishTime += Time.deltaTime;
			if (elapsedFinishTime > finishTime)
			{
				Close();
			}
		}
	}

	/// <summary>
	/// Enables the calibrate button only when Accel3D's orientation string matches the pair that
	/// the current step belongs to. Step values outside 0 to 9 leave the button unchanged.
	/// </summary>
	private void ValidateOrientation()
	{
		if (calibrateStep == 0 || calibrateStep == 1)
		{
			if (accel.Orientation == "FaceUp")
			{
				calibrateButton.interactable = true;
			}
			else
			{
				calibrateButton.interactable = false;
			}
		}
		else if (calibrateStep == 2 || calibrateStep == 3)
		{
			if (accel.Orientation == "LandscapeLeft")
			{
				calibrateButton.interactable = true;
			}
			else
			{
				calibrateButton.interactable = false;
			}
		}
		else if (calibrateStep == 4 || calibrateStep == 5)
		{
			if (accel.Orientation == "LandscapeRight")
			{
				calibrateButton.interactable = true;
			}
			else
			{
				calibrateButton.interactable = false;
			}
		}
		else if (calibrateStep == 6 || calibrateStep == 7)
		{
			if (accel.Orientation == "PortraitUp")
			{
				calibrateButton.interactable = true;
			}
			else
			{
				calibrateButton.interactable = false;
			}
		}
		else if (calibrateStep == 8 || calibrateStep == 9)
		{
			if (accel.Orientation == "PortraitDown")
			{
				calibrateButton.interactable = true;
			}
			else
			{
				calibrateButton.interactable = false;
			}
		}
	}

	/// <summary>
	/// Only the warm-up timer is reset here, because the sampling timer is reset when the warm-up
	/// ends.
	/// </summary>
	public void SetCalibrate()
	{
		elapsedPreproccessingTime = 0f;
		state = State.CALIBRATE_PRE_PROCCESSING;
	}

	/// <summary>
	/// Moves past the whole orientation pair without sampling, so both of its vectors stay zero.
	/// </summary>
	public void SkipCalibrate()
	{
		calibrateStep += 2;

		if (calibrateStep == 10)
		{
			state = State.CALIBRATE_FINISHING;
		}
		else
		{
			state = State.CALIBRATE_INIT;
		}
	}

	/// <summary>
	/// Makes the toggle blink by flipping it after each 0.2 s of accumulated frame time.
	/// </summary>
	void ActivateEffect()
	{
		elapsedEffectTime += Time.deltaTime;
		if (elapsedEffectTime > 0.2)
		{
			if (dirOn)
			{
				calibrateToggle.isOn = false;
			}
			else
			{
				calibrateToggle.isOn = true;
			}

			dirOn = !dirOn;
			elapsedEffectTime = 0f;
		}
	}

	/// <summary>
	/// Leaves the toggle on after sampling to mark the step as done; the next INIT turns it off
	/// again.
	/// </summary>
	void DisableEffect(bool isOn)
	{
		calibrateToggle.isOn = isOn;
	}

	public void Reset()
	{
		// Looks up Accel3D here if it is not cached yet, since Start may not have run before this
		// is called.
		if (accel == null)
		{
			accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
		}
		accel.ResetCalibrate();
	}

	/// <summary>
	/// Calibrating is cleared first because CameraManager.UpdateOrientation does nothing while it
	/// is set. That call then picks a camera from the current orientation, treating FaceUp as
	/// landscape left.
	/// </summary>
	public void Close()
	{
		initGameScript.Calibrating = false;
		initGameScript.WindowOpen = true;
		SettingsWindowPanel.SetActive(true);
		SettingsButtonPanel.SetActive(true);

		camaraManager.UpdateOrientation();

		// Both panels are set to landscape left whatever the device's actual orientation.
		mainWindowPanelScript.SetOrientation("LandscapeLeft");
		verticalWindowPanelScript.SetOrientation("LandscapeLeft");

		this.gameObject.SetActive(false);

		RecordShowButton.SetActive(IsEnabledRecordShowButton);

		OrientationLockButton.SetActive(true);
	}
}
