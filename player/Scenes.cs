// The host's part (Unity is not here): builds the scenes "Startup" and "BubbleLevel" in code, as shared/SCENE.md
// lays them out and as Unity would load them from the project's .unity files (which are not written).
// Sprites, the beep clip and the phone's animations are blank placeholders with names.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each scene name is paired with the method that builds its objects; Player.Start then loads
    /// "Startup" by that name.
    /// </summary>
    public static void Register()
    {
        EngineLoop.RegisterScene("Startup", BuildStartup);
        EngineLoop.RegisterScene("BubbleLevel", BuildBubbleLevel);
    }

    static void BuildStartup()
    {
        // The Startup scene holds only root objects. LoadingText carries both the Text and the
        // LoadingScript that writes it.
        Add("LocalizationManager", null, typeof(LocalizationManager));
        Add("GameStateManager", null, typeof(GameStateManager));
        Add("BoughtStateManager", null, typeof(BoughtStateManager));
        Add("StartupManager", null, typeof(StartupManager));
        Add("LoadingText", null, typeof(Text), typeof(LoadingScript));
    }

    /// <summary>
    /// Every object is created first, and references between scripts are assigned afterwards, since
    /// most of them point at objects made further down. Windows that must start hidden are
    /// deactivated just after their children are added.
    /// </summary>
    static void BuildBubbleLevel()
    {
        // InitGame gets only Accel3D here. Its InitGame component is added at the end, once every
        // field it needs exists.
        GameObject initGame = Add("InitGame", null, typeof(Accel3D));
        GameObject optionCanvas = Add("OptionCanvas", null, typeof(UnityAds), typeof(Purchaser), typeof(UnityDirectAds));
        UnityAds unityAds = optionCanvas.GetComponent<UnityAds>();
        Purchaser purchaser = optionCanvas.GetComponent<Purchaser>();
        // The DirectAdsButton is a child of OptionCanvas and calls the UnityDirectAds component on
        // the same object.
        Button("DirectAdsButton", optionCanvas, optionCanvas.GetComponent<UnityDirectAds>().ShowAd);
        // Both bubbles carry a Renderer. That lets Show report them, and lets ColorSettingsScript
        // recolour their materials.
        GameObject bubble = Add("Bubble", null, typeof(Renderer), typeof(BubbleGyro));
        GameObject verticalBubble = Add("VerticalBubble", null, typeof(Renderer), typeof(VerticalBubbleGyro));
        GameObject phone = Add("Phone", null, typeof(Animator), typeof(PhoneAnimScript));
        GameObject cam1 = Add("Cam1", null, typeof(Camera), typeof(CameraGyro));
        GameObject cam2 = Add("Cam2", null, typeof(Camera));
        GameObject cam3 = Add("Cam3", null, typeof(Camera));
        // Only Cam1 gets a CameraGyro, and it follows the horizontal bubble.
        cam1.GetComponent<CameraGyro>().target = bubble;
        Add("GyroSphere", null, typeof(SphereCollider), typeof(GyroScript));
        Add("FPSDisplay", null, typeof(FPSDisplay));
        GameObject webCamCanvas = Add("WebCamCanvas", null, typeof(Canvas));
        GameObject cameraManager = Add("CameraManager", null, typeof(CameraManager));

        GameObject mainWindowPanel = Add("MainWindowPanel", null, typeof(MainWindowPanelScript));
        // AnglePanel builds the panel with its texts and arrows, and the angle script is then
        // added to that panel object.
        AnglePanelScript anglePanel = AnglePanel("AnglePanel", mainWindowPanel).AddComponent<AnglePanelScript>();
        Button("HoldButton", mainWindowPanel, anglePanel.AdsHoldDisplay);
        // An empty prefix gives "ZeroReferenceButton", "RelativeText" and "Relative2Text". The
        // "Vertical" prefix below gives the vertical names.
        GameObject zeroReferenceButton = ZeroReferenceButton("", mainWindowPanel, typeof(ZeroReferenceScript));
        ZeroReferenceScript zeroReference = zeroReferenceButton.GetComponent<ZeroReferenceScript>();
        // The button's click is wired to the zero reference script's AdsOnClick, which
        // ZeroReferenceButton added to the same object.
        zeroReferenceButton.GetComponent<Button>().onClick.AddListener(zeroReference.AdsOnClick);
        GameObject angleSound = Add("AngleSound", mainWindowPanel, typeof(AudioSource), typeof(AngleSoundScript));

        GameObject verticalWindowPanel = Add("VerticalWindowPanel", null, typeof(VerticalWindowPanelScript));
        VerticalAnglePanelScript verticalAnglePanel = AnglePanel("VerticalAnglePanel", verticalWindowPanel).AddComponent<VerticalAnglePanelScript>();
        Button("VerticalHoldButton", verticalWindowPanel, verticalAnglePanel.AdsHoldDisplay);
        GameObject verticalZeroReferenceButton = ZeroReferenceButton("Vertical", verticalWindowPanel, typeof(VerticalZeroReferenceScript));
        VerticalZeroReferenceScript verticalZeroReference = verticalZeroReferenceButton.GetComponent<VerticalZeroReferenceScript>();
        verticalZeroReferenceButton.GetComponent<Button>().onClick.AddListener(verticalZeroReference.AdsOnClick);
        GameObject verticalSound = Add("VerticalSound", verticalWindowPanel, typeof(AudioSource), typeof(VerticalSoundScript));

        GameObject settingsButtonPanel = Add("SettingsButtonPanel", null, typeof(SettingsButtonPanelScript));
        // Each generic Button call puts the script on the button's own object and calls it on
        // click, so the lambda receives that object's script.
        ButtonScript settingsButton = Button<ButtonScript>("SettingsButton", settingsButtonPanel, s => s.AdsOnClick());
        AngleSoundButtonScript soundButton = Button<AngleSoundButtonScript>("SoundButton", settingsButtonPanel, s => s.OnClick());
        // An Image is passed as an extra component because OrientationLockButtonScript swaps that
        // Image's sprite on every click.
        OrientationLockButtonScript orientationLock = Button<OrientationLockButtonScript>("OrientationLockButton", settingsButtonPanel, s => s.OnClick(), typeof(Image));
        RecordButtonScript recordButton = Button<RecordButtonScript>("RecordButton", settingsButtonPanel, s => s.OnClick());
        // InitGame is looked up when the button is clicked, because that component is only added
        // at the end of this method.
        Button("AdsButton", settingsButtonPanel, () => initGame.GetComponent<InitGame>().ShowAds());
        // RecordShowButtonPanel is an empty root object; RecordButtonScript switches it on after a
        // record is saved.
        GameObject recordShowButtonPanel = Add("RecordShowButtonPanel", null);

        GameObject settingsWindowPanel = Add("SettingsWindowPanel", null);
        // The toggle names are the values the panel scripts save: ModeMenuScript stores, for
        // example, "DegToggle". Renaming a toggle changes what gets saved and what SetToggle can
        // find.
        GameObject modePanel = TogglePanel<ModeMenuScript>("ModePanel", settingsWindowPanel, s => s.OnActiveToggleChanged(), "DegToggle", "PercentageToggle", "MilimeterPerMeterToggle", "InchPerFootToggle");
        GameObject colorPanel = TogglePanel<ColorSettingsScript>("ColorPanel", settingsWindowPanel, s => s.OnActiveToggleChanged(), "YellowToggle", "GreenToggle", "BlueToggle");
        // The Image colour on each colour toggle is what ColorSettingsScript copies to both
        // bubbles. It looks the Image up by the toggle's name.
        colorPanel.transform.Find("YellowToggle").gameObject.AddComponent<Image>().color = new Color(1f, 0.92f, 0.016f);
        colorPanel.transform.Find("GreenToggle").gameObject.AddComponent<Image>().color = new Color(0f, 1f, 0f);
        colorPanel.transform.Find("BlueToggle").gameObject.AddComponent<Image>().color = new Color(0f, 0f, 1f);
        colorPanel.GetComponent<ColorSettingsScript>().Bubble = bubble;
        colorPanel.GetComponent<ColorSettingsScript>().VerticalBubble = verticalBubble;
        GameObject orientationTogglePanel = TogglePanel<OrientationSettingsScript>("OrientationTogglePanel", settingsWindowPanel, s => s.OnActiveToggleChanged(), "AutomaticToggle", "HorizontalToggle", "VerticalToggle");
        // The screen-on and beep toggles have no group, so each toggle's own script handles its
        // change.
        GameObject screenOnToggle = Toggle<ScreenOnSettingsScript>("ScreenOnToggle", settingsWindowPanel, null, s => s.OnActiveToggleChanged()).gameObject;
        GameObject beepEnabledToggle = Toggle<BeepScript>("BeepEnabledToggle", settingsWindowPanel, null, s => s.OnActiveToggleChanged()).gameObject;
        // The five calibrate toggles get no change listener, and each is given its orientation
        // name without "Toggle".
        foreach (string orientation in new[] { "FaceUp", "LandscapeLeft", "LandscapeRight", "PortraitUp", "PortraitDown" })
        {
            Toggle<CalibrateToggleState>(orientation + "Toggle", settingsWindowPanel, null, null).Orientation = orientation;
        }
        GameObject calibrateProccessWindow = Add("CalibrateProccessWindow", null);
        // This button hides the settings window and the settings buttons, then shows the
        // calibration window.
        Button("CalibrateWindowButton", settingsWindowPanel, () =>
        {
            settingsWindowPanel.SetActive(false);
            settingsButtonPanel.SetActive(false);
            calibrateProccessWindow.SetActive(true);
        });
        // The calibration script is found when the button is clicked, because it is only added to
        // the window after this line.
        Button("ResetCalibrationButton", settingsWindowPanel, () => calibrateProccessWindow.GetComponent<CalibrateProccessWindowScript>().Reset());
        // Closing settings also clears InitGame.WindowOpen. RecordButtonScript refuses to record
        // while that flag is set.
        Button("CloseButton", settingsWindowPanel, () =>
        {
            settingsWindowPanel.SetActive(false);
            initGame.GetComponent<InitGame>().WindowOpen = false;
        });
        // The window is deactivated after its children are added. The children stay hidden through
        // activeInHierarchy, so Show and Click skip them until the window opens.
        settingsWindowPanel.SetActive(false);

        CalibrateProccessWindowScript calibrate = calibrateProccessWindow.AddComponent<CalibrateProccessWindowScript>();
        // Toggle<Toggle> names Toggle twice, but Add keeps one copy, so the object holds a single
        // Toggle.
        calibrate.CalibrateStateOnToggle = Toggle<Toggle>("CalibrateStateOnToggle", calibrateProccessWindow, null, null).gameObject;
        calibrate.CalibrateTextPanel = Add("CalibrateTextPanel", calibrateProccessWindow, typeof(RectTransform));
        calibrate.CalibrateText = Add("CalibrateText", calibrate.CalibrateTextPanel, typeof(Text), typeof(TextEffectScript));
        calibrate.CalibratePanel = Add("CalibratePanel", calibrateProccessWindow, typeof(RectTransform));
        // The non-generic Button returns the GameObject, which is what these fields hold.
        calibrate.CalibrateButton = Button("CalibrateButton", calibrate.CalibratePanel, calibrate.SetCalibrate);
        calibrate.SkipButton = Button("SkipButton", calibrate.CalibratePanel, calibrate.SkipCalibrate);
        calibrate.Phone = phone;
        calibrate.CameraManagerObj = cameraManager;
        calibrate.SettingsWindowPanel = settingsWindowPanel;
        calibrate.SettingsButtonPanel = settingsButtonPanel;
        calibrate.MainWindowPanel = mainWindowPanel;
        calibrate.VerticalWindowPanel = verticalWindowPanel;
        calibrate.RecordShowButton = recordShowButtonPanel;
        calibrate.OrientationLockButton = orientationLock.gameObject;
        calibrate.ZeroReferenceButton = zeroReferenceButton.GetComponent<Button>();
        calibrate.VerticalZeroReferenceButton = verticalZeroReferenceButton.GetComponent<Button>();
        calibrate.OrientationTogglePanel = orientationTogglePanel;
        calibrateProccessWindow.SetActive(false);

        GameObject angleSoundWindowPanel = Add("AngleSoundWindowPanel", null, typeof(AngleSoundWindowScript));
        // The four panels are for 0, 15, 30 and 45 degrees. Their children share names such as
        // "UpButton", so Click needs a path like "FifteenPanel/UpButton".
        foreach (var (name, angle) in new[] { ("ZeroPanel", 0f), ("FifteenPanel", 15f), ("ThirtyPanel", 30f), ("FortyFivePanel", 45f) })
        {
            AngleSoundPanelScript panel = Add(name, angleSoundWindowPanel, typeof(AngleSoundPanelScript)).GetComponent<AngleSoundPanelScript>();
            panel.Angle = angle;
            // The toggle's new value is ignored; the panel's OnClickToggleButton reads what it
            // needs itself.
            Toggle<Toggle>("CheckToggle", panel.gameObject, null, t => panel.OnClickToggleButton());
            Button("UpButton", panel.gameObject, panel.OnClickUpButton);
            Button("DownButton", panel.gameObject, panel.OnClickDownButton);
            // AngleText sits inside a DisplayPanel, giving paths such as
            // "ZeroPanel/DisplayPanel/AngleText".
            Add("AngleText", Add("DisplayPanel", panel.gameObject), typeof(Text));
        }
        // Several windows have a "CloseButton". A bare "click CloseButton" fails as ambiguous only
        // when more than one of them is active at once.
        Button("CloseButton", angleSoundWindowPanel, angleSoundWindowPanel.GetComponent<AngleSoundWindowScript>().Close);
        angleSoundWindowPanel.SetActive(false);

        GameObject boughtOrAdsPanel = Add("BoughtOrAdsPanel", null, typeof(BoughtOrAdsPanelScript));
        Button("ViewAdsButton", boughtOrAdsPanel, unityAds.ShowAd);
        // BuyText is a child of the BuyButton object, which the non-generic Button returns.
        Add("BuyText", Button("BuyButton", boughtOrAdsPanel, purchaser.BuyNonConsumable), typeof(Text));
        Button("RestoreButton", boughtOrAdsPanel, purchaser.RestorePurchases);
        Button("CloseButton", boughtOrAdsPanel, boughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().Close);
        boughtOrAdsPanel.SetActive(false);

        GameObject messagePanel = Add("MessagePanel", null, typeof(MessagePanelScript));
        Add("DescriptionText", messagePanel, typeof(Text));
        Button("CloseButton", messagePanel, messagePanel.GetComponent<MessagePanelScript>().Close);
        messagePanel.SetActive(false);

        GameObject quitPanel = Add("QuitPanel", null);
        // The quit text carries the localization key "quit".
        Add("QuitText", quitPanel, typeof(Text), typeof(LocalizedText)).GetComponent<LocalizedText>().key = "quit";
        quitPanel.SetActive(false);

        // Cross-references start here, after every object they point to exists.
        unityAds.BoughtOrAdsPanel = boughtOrAdsPanel;
        purchaser.MessagePanel = messagePanel;
        purchaser.BoughtOrAdsPanel = boughtOrAdsPanel;
        bubble.GetComponent<BubbleGyro>().SettingsPanel = settingsWindowPanel;
        verticalBubble.GetComponent<VerticalBubbleGyro>().SettingsPanel = settingsWindowPanel;

        CameraManager cameras = cameraManager.GetComponent<CameraManager>();
        cameras.Cam1 = cam1.GetComponent<Camera>();
        cameras.Cam2 = cam2.GetComponent<Camera>();
        cameras.Cam3 = cam3.GetComponent<Camera>();
        cameras.MainPanel = mainWindowPanel;
        cameras.VerticalPanel = verticalWindowPanel;
        cameras.WebCamCanvas = webCamCanvas.GetComponent<Canvas>();

        anglePanel.MainBubble = bubble;
        anglePanel.ModeMenuPanel = modePanel;
        anglePanel.SettingsPanel = settingsWindowPanel;
        anglePanel.BoughtOrAdsPanel = boughtOrAdsPanel;
        anglePanel.ZeroRefenceButton = zeroReferenceButton.GetComponent<Button>();
        verticalAnglePanel.VerticalBubble = verticalBubble;
        verticalAnglePanel.ModeMenuPanel = modePanel;
        verticalAnglePanel.BoughtOrAdsPanel = boughtOrAdsPanel;
        verticalAnglePanel.ZeroRefenceButton = verticalZeroReferenceButton.GetComponent<Button>();
        zeroReference.BoughtOrAdsPanel = boughtOrAdsPanel;
        zeroReference.OrientationLockButton = orientationLock.GetComponent<Button>();
        verticalZeroReference.BoughtOrAdsPanel = boughtOrAdsPanel;
        verticalZeroReference.OrientationLockButton = orientationLock.GetComponent<Button>();

        AngleSoundScript angleSoundScript = angleSound.GetComponent<AngleSoundScript>();
        angleSoundScript.MainBubble = bubble;
        angleSoundScript.AngleSoundWindow = angleSoundWindowPanel;
        angleSoundScript.AnglePanel = anglePanel.gameObject;
        VerticalSoundScript verticalSoundScript = verticalSound.GetComponent<VerticalSoundScript>();
        verticalSoundScript.VerticalBubble = verticalBubble;
        verticalSoundScript.AngleSoundWindow = angleSoundWindowPanel;
        verticalSoundScript.VerticalAnglePanel = verticalAnglePanel.gameObject;
        // One clip is shared by both sound objects. It has 11025 samples at 44100 Hz on one
        // channel, which is 0.25 s.
        AudioClip beep = AudioClip.Create("beep", 11025, 1, 44100, false);
        angleSound.GetComponent<AudioSource>().clip = beep;
        verticalSound.GetComponent<AudioSource>().clip = beep;

        settingsButton.WindowPanel = settingsWindowPanel;
        settingsButton.BoughtOrAdsPanel = boughtOrAdsPanel;
        soundButton.AngleSoundWindowPanel = angleSoundWindowPanel;
        recordButton.CameraManagerObj = cameraManager;
        recordButton.AnglePanel = anglePanel.gameObject;
        recordButton.VerticalAnglePanel = verticalAnglePanel.gameObject;
        recordButton.RecordShowButtonPanel = recordShowButtonPanel;
        orientationLock.NormalOrientationLockSprite = new Sprite { name = "OrientationLockNormal" };
        orientationLock.HighlightOrientationLockSprite = new Sprite { name = "OrientationLockHighlight" };
        // The lock button starts on the normal sprite, which matches the script's starting
        // unlocked state.
        orientationLock.GetComponent<Image>().sprite = orientationLock.NormalOrientationLockSprite;

        // The project's script execution order starts InitGame after the others: it hands them the saved state.
        InitGame init = initGame.AddComponent<InitGame>();
        init.ModePanel = modePanel;
        init.CalibratePanel = calibrateProccessWindow;
        init.ColorPanel = colorPanel;
        init.OrientationTogglePanel = orientationTogglePanel;
        init.ScreenOnToggle = screenOnToggle.GetComponent<Toggle>();
        init.BeepEnabledToggle = beepEnabledToggle.GetComponent<Toggle>();
        init.AngleSoundWindowPanel = angleSoundWindowPanel;
        init.BoughtOrAdsPanel = boughtOrAdsPanel;
        init.QuitPanel = quitPanel;
        init.SettingsButtonPanel = settingsButtonPanel;
        init.ZeroReferenceButton = zeroReferenceButton.GetComponent<Button>();
        init.VerticalZeroReferenceButton = verticalZeroReferenceButton.GetComponent<Button>();
        init.RecordShowButtonPanel = recordShowButtonPanel;
    }

    // An angle panel with its texts and direction arrows.
    static GameObject AnglePanel(string name, GameObject window)
    {
        // The panel itself has no components; the caller adds the script.
        GameObject panel = Add(name, window);
        foreach (string text in new[] { "AngleText", "UnitText", "Angle2Text" })
        {
            Add(text, panel, typeof(Text));
        }
        foreach (string image in new[] { "RightDirImage", "LeftDirImage", "UpDirImage", "DownDirImage" })
        {
            // Every arrow starts with an alpha below 0.5, so none shows as lit until a script
            // raises it.
            Add(image, panel, typeof(Image)).GetComponent<Image>().color = new Color(0.61960787f, 1f, 0.5882353f, 0.078431375f);
        }
        return panel;
    }

    // A zero reference button with its script and the two "relative" texts it shows.
    static GameObject ZeroReferenceButton(string prefix, GameObject window, Type script)
    {
        // Image comes before Button so the sprite can be set at once. The orientation-specific
        // script and ZeroReferenceButtonScript share this object.
        GameObject button = Add(prefix + "ZeroReferenceButton", window, typeof(Image), typeof(Button), script, typeof(ZeroReferenceButtonScript));
        ZeroReferenceButtonScript state = button.GetComponent<ZeroReferenceButtonScript>();
        state.NormalZeroRefSprite = new Sprite { name = "ZeroRefNormal" };
        state.HighlightZeroRefSprite = new Sprite { name = "ZeroRefHighlight" };
        button.GetComponent<Image>().sprite = state.NormalZeroRefSprite;
        // The relative texts are siblings of the button under the same window, not children of it.
        state.RelativeText = RelativeText(prefix + "RelativeText", window);
        state.Relative2Text = RelativeText(prefix + "Relative2Text", window);
        return button;
    }

    /// <summary>
    /// Each relative text is created disabled with the text "relative".
    /// RelativeTextEffectScript.InitEffect enables it, and DisableEffect hides it again.
    /// </summary>
    static Text RelativeText(string name, GameObject window)
    {
        Text text = Add(name, window, typeof(Text), typeof(RelativeTextEffectScript)).GetComponent<Text>();
        text.text = "relative";
        text.enabled = false;
        return text;
    }

    // A panel of toggles in one group, each calling the panel's script when it changes.
    static GameObject TogglePanel<T>(string name, GameObject parent, Action<T> changed, params string[] toggles) where T : Component
    {
        // The script and the ToggleGroup both sit on the panel, and the script reads the group's
        // active toggle itself.
        GameObject panel = Add(name, parent, typeof(T), typeof(ToggleGroup));
        T script = panel.GetComponent<T>();
        foreach (string toggle in toggles)
        {
            // Each toggle joins the panel's group. Its change calls `changed` with the panel's
            // script, not with the toggle.
            Toggle<Toggle>(toggle, panel, panel.GetComponent<ToggleGroup>(), t => changed(script));
        }
        return panel;
    }

    /// <summary>
    /// The script T goes on the toggle's own object. A null group leaves the toggle ungrouped, and
    /// a null `changed` adds no listener.
    /// </summary>
    static T Toggle<T>(string name, GameObject parent, ToggleGroup group, Action<T> changed) where T : Component
    {
        GameObject toggle = Add(name, parent, typeof(Toggle), typeof(T));
        T script = toggle.GetComponent<T>();
        toggle.GetComponent<Toggle>().group = group;
        if (changed != null)
        {
            toggle.GetComponent<Toggle>().onValueChanged.AddListener(isOn => changed(script));
        }
        return script;
    }

    static T Button<T>(string name, GameObject parent, Action<T> click, params Type[] components) where T : Component
    {
        // The extra components come first, then Button, then T. Add drops repeats, so passing
        // Button or T again adds nothing twice.
        GameObject button = Add(name, parent, components.Concat(new[] { typeof(Button), typeof(T) }).ToArray());
        T script = button.GetComponent<T>();
        button.GetComponent<Button>().onClick.AddListener(() => click(script));
        return script;
    }

    static GameObject Button(string name, GameObject parent, UnityAction click)
    {
        GameObject button = Add(name, parent, typeof(Button));
        button.GetComponent<Button>().onClick.AddListener(click);
        return button;
    }

    static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        // Distinct keeps one component per type. For example, Toggle<Toggle> passes Toggle twice
        // and gets a single one.
        GameObject gameObject = new GameObject(name, components.Distinct().ToArray());
        // A null parent makes a root object, and Show lists a root as a panel if its name holds
        // "Panel" or "Window".
        gameObject.transform.parent = parent == null ? null : parent.transform;
        return gameObject;
    }
}
