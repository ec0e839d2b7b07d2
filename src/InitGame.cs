/*
 * Starts the main scene and handles the back key. Start pushes the saved settings from
 * GameStateManager into the scene: calibration and zero-reference vectors go to Accel3D, enable
 * flags and orientations to the two zero-reference buttons, and mode, color, orientation, screen
 * and beep values to their panels. When the app is not bought, the in-memory settings are first
 * reset to defaults, keeping only the calibration vectors. Update runs a two-press Escape exit
 * with a timeout. ShowAds opens the bought-or-ads panel with this object as its continue action.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Utils;
using UnityEngine.SceneManagement;
using Assets;

public class InitGame : MonoBehaviour, IContinueAction
{
    public GameObject ModePanel;
    public GameObject CalibratePanel;
    public GameObject ColorPanel;
    public GameObject OrientationTogglePanel;
    public Toggle ScreenOnToggle;
    public Toggle BeepEnabledToggle;
    public GameObject AngleSoundWindowPanel;
    public GameObject BoughtOrAdsPanel;
    public GameObject QuitPanel;
    public GameObject SettingsButtonPanel;
    public Button ZeroReferenceButton;
    public Button VerticalZeroReferenceButton;
    public GameObject RecordShowButtonPanel;

    /// <summary>
    /// If not assigned, Start takes it from the GameObject named InitGame.
    /// </summary>
    private Accel3D accel;
    public bool Calibrating { get; set; }
    /// <summary>
    /// True while a window opened through ShowAds is up; it blocks both Escape handling and a
    /// second ShowAds.
    /// </summary>
    public bool WindowOpen { get; set; }

    private UnityAds unityAndroidAds;

    private void Start()
    {
        // Only the in-memory objects change here, and no Save follows, so the files keep their
        // contents until other code saves. The five calibration vectors are copied out and written
        // back into the fresh GameState. Every other setting, and all of Game2State including
        // records and zero references, returns to defaults.
        if (!BoughtStateManager.BoughtGame.Bought)
        {
            var saveCalibrateFaceUpVector = GameStateManager.SavedGame.CalibrateFaceUpVector;
            var saveCalibrateLandscapeLeftVector = GameStateManager.SavedGame.CalibrateLandscapeLeftVector;
            var saveCalibrateLandscapeRightVector = GameStateManager.SavedGame.CalibrateLandscapeRightVector;
            var saveCalibratePortraitUpVector = GameStateManager.SavedGame.CalibratePortraitUpVector;
            var saveCalibratePortraitDownVector = GameStateManager.SavedGame.CalibratePortraitDownVector;

            GameStateManager.SavedGame = new GameState();
            GameStateManager.SavedGame.CalibrateFaceUpVector = saveCalibrateFaceUpVector;
            GameStateManager.SavedGame.CalibrateLandscapeLeftVector = saveCalibrateLandscapeLeftVector;
            GameStateManager.SavedGame.CalibrateLandscapeRightVector = saveCalibrateLandscapeRightVector;
            GameStateManager.SavedGame.CalibratePortraitUpVector = saveCalibratePortraitUpVector;
            GameStateManager.SavedGame.CalibratePortraitDownVector = saveCalibratePortraitDownVector;

            GameStateManager.Saved2Game = new Game2State();
        }

        if (accel == null)
        {
            accel = GameObject.Find("InitGame").GetComponent<Accel3D>();
        }

        // Each SerializableVector3 is turned back into a Vector3 component by component before
        // Accel3D gets it.
        accel.CalibrateFaceUpVector = new Vector3(GameStateManager.SavedGame.CalibrateFaceUpVector.x, GameStateManager.SavedGame.CalibrateFaceUpVector.y, GameStateManager.SavedGame.CalibrateFaceUpVector.z);
        accel.CalibrateLandscapeLeftVector = new Vector3(GameStateManager.SavedGame.CalibrateLandscapeLeftVector.x, GameStateManager.SavedGame.CalibrateLandscapeLeftVector.y, GameStateManager.SavedGame.CalibrateLandscapeLeftVector.z);
        accel.CalibrateLandscapeRightVector = new Vector3(GameStateManager.SavedGame.CalibrateLandscapeRightVector.x, GameStateManager.SavedGame.CalibrateLandscapeRightVector.y, GameStateManager.SavedGame.CalibrateLandscapeRightVector.z);
        accel.CalibratePortraitUpVector = new Vector3(GameStateManager.SavedGame.CalibratePortraitUpVector.x, GameStateManager.SavedGame.CalibratePortraitUpVector.y, GameStateManager.SavedGame.CalibratePortraitUpVector.z);
        accel.CalibratePortraitDownVector = new Vector3(GameStateManager.SavedGame.CalibratePortraitDownVector.x, GameStateManager.SavedGame.CalibratePortraitDownVector.y, GameStateManager.SavedGame.CalibratePortraitDownVector.z);

        accel.ZeroReferenceLandscapeLeftVector = new Vector3(GameStateManager.Saved2Game.ZeroReferenceLandscapeLeftVector.x, GameStateManager.Saved2Game.ZeroReferenceLandscapeLeftVector.y, GameStateManager.Saved2Game.ZeroReferenceLandscapeLeftVector.z);
        accel.ZeroReferenceLandscapeRightVector = new Vector3(GameStateManager.Saved2Game.ZeroReferenceLandscapeRightVector.x, GameStateManager.Saved2Game.ZeroReferenceLandscapeRightVector.y, GameStateManager.Saved2Game.ZeroReferenceLandscapeRightVector.z);
        accel.ZeroReferenceLandscapeFaceUpVector = new Vector3(GameStateManager.Saved2Game.ZeroReferenceLandscapeFaceUpVector.x, GameStateManager.Saved2Game.ZeroReferenceLandscapeFaceUpVector.y, GameStateManager.Saved2Game.ZeroReferenceLandscapeFaceUpVector.z);
        accel.ZeroReferencePortraitUpVector = new Vector3(GameStateManager.Saved2Game.ZeroReferencePortraitUpVector.x, GameStateManager.Saved2Game.ZeroReferencePortraitUpVector.y, GameStateManager.Saved2Game.ZeroReferencePortraitUpVector.z);
        accel.ZeroReferencePortraitDownVector = new Vector3(GameStateManager.Saved2Game.ZeroReferencePortraitDownVector.x, GameStateManager.Saved2Game.ZeroReferencePortraitDownVector.y, GameStateManager.Saved2Game.ZeroReferencePortraitDownVector.z);
        accel.ZeroReferencePortraitFaceUpVector = new Vector3(GameStateManager.Saved2Game.ZeroReferencePortraitFaceUpVector.x, GameStateManager.Saved2Game.ZeroReferencePortraitFaceUpVector.y, GameStateManager.Saved2Game.ZeroReferencePortraitFaceUpVector.z);

        // The horizontal button gets only the landscape flags from state, with both portrait
        // entries forced false. The vertical button below gets the mirror image.
        var isEnabledDic = new Dictionary<string, bool>();
        isEnabledDic.Add("LandscapeLeft", GameStateManager.Saved2Game.IsEnabledRefLandscapeLeft);
        isEnabledDic.Add("LandscapeRight", GameStateManager.Saved2Game.IsEnabledRefLandscapeRight);
        isEnabledDic.Add("PortraitUp", false);
        isEnabledDic.Add("PortraitDown", false);
        ZeroReferenceButton.GetComponent<ZeroReferenceScript>().IsEnabledDic = isEnabledDic;
        ZeroReferenceButton.GetComponent<ZeroReferenceScript>().ReferenceOrientation = GameStateManager.Saved2Game.ReferenceOrientation;
        ZeroReferenceButton.GetComponent<ZeroReferenceScript>().SetState();

        var verticalIsEnabledDic = new Dictionary<string, bool>();
        verticalIsEnabledDic.Add("LandscapeLeft", false);
        verticalIsEnabledDic.Add("LandscapeRight", false);
        verticalIsEnabledDic.Add("PortraitUp", GameStateManager.Saved2Game.IsEnabledRefPortraitUp);
        verticalIsEnabledDic.Add("PortraitDown", GameStateManager.Saved2Game.IsEnabledRefPortraitDown);
        VerticalZeroReferenceButton.GetComponent<VerticalZeroReferenceScript>().IsEnabledDic = verticalIsEnabledDic;
        VerticalZeroReferenceButton.GetComponent<VerticalZeroReferenceScript>().ReferenceOrientation = GameStateManager.Saved2Game.VerticalReferenceOrientation;
        VerticalZeroReferenceButton.GetComponent<VerticalZeroReferenceScript>().SetState();

        // RecordListIndex counts filled record slots, so the record list button shows only after
        // at least one AddRecord.
        if(GameStateManager.Saved2Game.RecordListIndex > 0)
        {
            RecordShowButtonPanel.SetActive(true);
        }
        else
        {
            RecordShowButtonPanel.SetActive(false);
        }

        var modeMenuScript = ModePanel.GetComponent<ModeMenuScript>();
        modeMenuScript.SetToggle(GameStateManager.SavedGame.Mode);

        var colorSettingsScript = ColorPanel.GetComponentInChildren<ColorSettingsScript>();
        // BubbleColor names a child toggle under ColorPanel, for example the default YellowToggle.
        // If either lookup fails, the scene's current toggle stays selected.
        var bubbleToggle = ColorPanel.transform.Find(GameStateManager.SavedGame.BubbleColor);

        if (colorSettingsScript != null && bubbleToggle != null)
        {
            colorSettingsScript.CurrentColor = GameStateManager.SavedGame.BubbleColor;
            bubbleToggle.GetComponent<Toggle>().isOn = true;
        }

        var orientationSettingsScript = OrientationTogglePanel.GetComponentInChildren<OrientationSettingsScript>();
        orientationSettingsScript.OrientationType = GameStateManager.SavedGame.OrientationType;
    
        var screenOnSettingsScript = ScreenOnToggle.GetComponentInChildren<ScreenOnSettingsScript>();
        screenOnSettingsScript.ScreenOn = GameStateManager.SavedGame.ScreenOn;

        var beepScript = BeepEnabledToggle.GetComponentInChildren<BeepScript>();
        beepScript.BeepEnabled = GameStateManager.SavedGame.BeepEnabled;

        var angleSoundWindowScript = AngleSoundWindowPanel.GetComponent<AngleSoundWindowScript>();
        angleSoundWindowScript.Load();

        // Fixed orientation modes map to a starting orientation: HorizontalToggle to LandscapeLeft
        // and VerticalToggle to PortraitUp. Any other value, such as the default AutomaticToggle,
        // leaves this empty, so SetOrientation is not called.
        string orientation = string.Empty;

        if(GameStateManager.SavedGame.OrientationType == "HorizontalToggle")
        {
            orientation = "LandscapeLeft";
        }
        else if(GameStateManager.SavedGame.OrientationType == "VerticalToggle")
        {
            orientation = "PortraitUp";
        }

        if(orientation != string.Empty)
        {
            var settingsButtonPanelScript = SettingsButtonPanel.GetComponent<SettingsButtonPanelScript>();
            settingsButtonPanelScript.SetOrientation(orientation);
        }

        WindowOpen = false;

        unityAndroidAds = GameObject.Find("OptionCanvas").GetComponent<UnityAds>();
    }

    /// <summary>
    /// Escape presses in the current exit window, and the seconds left in that window.
    /// </summary>
    private int exitCount = 0;
    private float quitTime;

    /// <summary>
    /// The first Escape shows QuitPanel and opens a 1.3 s window, and a second press inside it
    /// quits. After a press at t=0, each frame subtracts deltaTime until quitTime falls below 0
    /// near t=1.3, then the count resets and the panel hides. A second press at t=0.8 reaches
    /// exitCount 2 first and quits.
    /// </summary>
    private void Update()
    {
        if (!WindowOpen && Input.GetKeyDown(KeyCode.Escape))
        {
            exitCount++;

            if (exitCount == 1)
            {
                quitTime = 1.3f;
                QuitPanel.SetActive(true);
            }

            if (exitCount == 2)
            {
                QuitPanel.SetActive(false);
                Application.Quit();
            }
        }

        if (exitCount == 1)
        {
            quitTime -= Time.deltaTime;
        }

        // After a timeout quitTime stays negative, so this runs every frame and holds the count at
        // 0. The next first press sets quitTime to 1.3 earlier in the same frame, before this
        // check.
        if (quitTime < 0f)
        {
            exitCount = 0;
            QuitPanel.SetActive(false);
        }
    }

    public void ShowAds()
    {
        // Returns early while a window is already open, so the panel is not set up twice.
        if (WindowOpen) { return; }

        WindowOpen = true;
        // Hands this object to the panel as its IContinueAction before activating it.
        BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().SetIContinueAction(this);
        BoughtOrAdsPanel.SetActive(true);
    }

    public void ContinueAfterOfAds()
    {
    }
 }
