/*
 * Drives the app through App, each test with a fresh launch and its own data folder. Tests set the
 * acceleration, click named objects and wait simulated seconds, then check texts, arrows, cameras,
 * saved state and the printed output. Most tilts use (0.17, -0.98, 0), which leans atan(0.17/0.98)
 * ≈ 9.84 degrees and reads 9.8; the several-second waits give the display time to reach a new
 * tilt. Process-wide changes (the quit event, the UI culture) are undone in finally, since tests
 * share one process and run one at a time.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job of shared/JOBS.md, driven as the player drives the app.
public class JobTests
{
    const string Angle = "MainWindowPanel/AnglePanel/AngleText";
    const string Angle2 = "MainWindowPanel/AnglePanel/Angle2Text";
    const string Unit = "MainWindowPanel/AnglePanel/UnitText";
    const string VerticalAngle = "VerticalWindowPanel/VerticalAnglePanel/AngleText";

    // Landscape left, tilted by that many degrees.
    static void Roll(App app, float degrees, float seconds = 1f)
    {
        // The vector has length 1 and leans the given degrees from straight down y toward +x;
        // Roll(app, 5f) sets about (0.087, -0.996, 0), which the main panel reads as 5.0.
        app.Tilt(System.MathF.Sin(degrees * Mathf.Deg2Rad), -System.MathF.Cos(degrees * Mathf.Deg2Rad), 0f, seconds);
    }

    [Fact]
    public void Job01_StartUpLoadsTextsStateAndBoughtStateThenBubbleLevel()
    {
        using App app = new App();
        // The loading text is on the first frame's screen before the level panel exists, and after
        // the one-second wait in Restart it is gone.
        Assert.Contains("text LoadingText: Loading...", app.FirstScreen);
        Assert.DoesNotContain("AnglePanel", app.FirstScreen);
        Assert.Null(GameObject.Find("LoadingText"));
        // Both state files already exist after start-up, before any setting is changed.
        Assert.True(File.Exists(Path.Combine(app.Data, "bl3d10.gd")));
        Assert.True(File.Exists(Path.Combine(app.Data, "bl3d2v1.gd")));

        // The game is marked bought before the mode is saved; that is why the mode outlives the
        // restart, while Job10 shows an unpaid restart going back to degrees.
        BoughtStateManager.BoughtGame.Bought = true;
        BoughtStateManager.SaveBoughtState();
        GameStateManager.SavedGame.Mode = "PercentageToggle";
        GameStateManager.SaveGameState();
        app.Restart();
        Assert.True(BoughtStateManager.BoughtGame.Bought);
        Assert.Equal("%", app.Text(Unit));
    }

    [Fact]
    public void Job02_HorizontalLevelReadsRollAndPitchAndLightsTheArrows()
    {
        using App app = new App();
        // These are the script commands the player takes; they do the same as Tilt and Wait.
        Player.Execute("accel 0.17 -0.98 0");
        Player.Execute("wait 3");
        // Matching the whole screen checks the angle line as printed, ending right after the
        // value.
        Assert.Matches(@"text MainWindowPanel/AnglePanel/AngleText: 9\.8\r?\n", Player.Show());
        Assert.Equal("0.0", app.Text(Angle2));
        Assert.Equal("deg", app.Text(Unit));
        Assert.True(app.Lit("MainWindowPanel/AnglePanel/LeftDirImage"));
        Assert.False(app.Lit("MainWindowPanel/AnglePanel/RightDirImage"));
        // A 9.84-degree tilt to the left puts the bubble at x ≈ -0.28.
        Assert.Equal(-0.28f, app.Find("Bubble").transform.position.x, 2);

        // Gravity along +y is landscape right, so the same 9.8 now lights the other arrow.
        app.Tilt(0.17f, 0.98f, 0f, 3f);
        Assert.Equal("LandscapeRight", app.Accel.Orientation);
        Assert.Equal("9.8", app.Text(Angle));
        Assert.True(app.Lit("MainWindowPanel/AnglePanel/RightDirImage"));
        Assert.False(app.Lit("MainWindowPanel/AnglePanel/LeftDirImage"));

        // Face up, the tilt lies along y, so it moves to the second reading and the first reads
        // 0.0.
        app.Tilt(0f, 0.17f, -0.98f, 3f);
        Assert.Equal("FaceUp", app.Accel.Orientation);
        Assert.Equal("0.0", app.Text(Angle));
        Assert.Equal("9.8", app.Text(Angle2));
    }

    [Fact]
    public void Job03_VerticalLevelReadsInPortrait()
    {
        using App app = new App();
        // A large +x is portrait up; 0.17 along y gives the same 9.8 on the vertical panel.
        app.Tilt(0.98f, 0.17f, 0f, 3f);
        Assert.Equal("9.8", app.Text(VerticalAngle));
        Assert.Equal("0.0", app.Text("VerticalWindowPanel/VerticalAnglePanel/Angle2Text"));
        Assert.True(app.Lit("VerticalWindowPanel/VerticalAnglePanel/LeftDirImage"));
        Assert.False(app.Lit("VerticalWindowPanel/VerticalAnglePanel/RightDirImage"));
        // The vertical bubble moves along y by the same -0.28 that the horizontal one takes along
        // x.
        Assert.Equal(-0.28f, app.Find("VerticalBubble").transform.position.y, 2);

        app.Tilt(-0.98f, 0.17f, 0f, 3f);
        Assert.Equal("PortraitDown", app.Accel.Orientation);
        Assert.Equal("9.8", app.Text(VerticalAngle));
        Assert.True(app.Lit("VerticalWindowPanel/VerticalAnglePanel/RightDirImage"));

        // Leaning portrait down toward face up by z -0.17 shows on the vertical panel's second
        // reading.
        app.Tilt(-0.98f, 0f, -0.17f, 3f);
        Assert.Equal("9.8", app.Text("VerticalWindowPanel/VerticalAnglePanel/Angle2Text"));
    }

    [Fact]
    public void Job04_OrientationSwitchesCamerasWithinTheTypeAndTheLock()
    {
        using App app = new App();
        Assert.True(app.Find("Cam1").activeSelf);
        // a camera placed above and behind the bubble, aimed at it, stays where it was placed while the phone is level
        GameObject aimed = new GameObject("AimedCam", typeof(CameraGyro));
        aimed.transform.position = new Vector3(0f, 3f, -4f);
        // 36.87 degrees is atan(3/4), so a camera pitched down that much from (0, 3, -4) looks
        // along (0, -0.6, 0.8) and meets the origin after 5 units.
        aimed.transform.rotation = Quaternion.Euler(36.87f, 0f, 0f);
        aimed.GetComponent<CameraGyro>().target = app.Find("Bubble");
        app.Wait(0.1f);
        Assert.Equal(3f, aimed.transform.position.y, 2);
        Assert.Equal(-4f, aimed.transform.position.z, 2);
        // Landscape right keeps Cam1, and both portraits switch to Cam2.
        app.Tilt(0f, 1f, 0f);
        Assert.Equal("LandscapeRight", app.Accel.Orientation);
        app.Tilt(1f, 0f, 0f);
        Assert.Equal("PortraitUp", app.Accel.Orientation);
        Assert.True(app.Find("Cam2").activeSelf);
        Assert.False(app.Find("Cam1").activeSelf);
        app.Tilt(-1f, 0f, 0f);
        Assert.Equal("PortraitDown", app.Accel.Orientation);

        // 44 degrees from landscape left toward face up is still landscape, 46 is face up on that base
        app.Tilt(0f, -1f, 0f);
        Assert.True(app.Find("Cam1").activeSelf);
        // Gravity (0, -tan46, -1) leans atan(1/tan46) = 44 degrees from the y axis, so it is still
        // landscape left; with tan44 the angle is 46 degrees, which is face up with landscape left
        // kept as the base.
        app.Tilt(0f, -Mathf.Tan(46f * Mathf.Deg2Rad), -1f);
        Assert.Equal("LandscapeLeft", app.Accel.Orientation);
        app.Tilt(0f, -Mathf.Tan(44f * Mathf.Deg2Rad), -1f);
        Assert.Equal("FaceUp", app.Accel.Orientation);
        Assert.Equal("LandscapeLeft", app.Accel.BaseOrientation);

        app.Tilt(0f, -1f, 0f);
        app.OpenSettings();
        // The horizontal type holds landscape even when the phone stands in portrait. The vertical
        // type, after a tilt to portrait, holds portrait even in landscape.
        app.Click("HorizontalToggle");
        app.Tilt(1f, 0f, 0f);
        Assert.Equal("LandscapeLeft", app.Accel.Orientation);
        Assert.True(app.Find("Cam1").activeSelf);
        app.Click("VerticalToggle");
        app.Tilt(1f, 0f, 0f);
        app.Tilt(0f, 1f, 0f);
        Assert.Equal("PortraitUp", app.Accel.Orientation);
        Assert.True(app.Find("Cam2").activeSelf);
        // Back on automatic, opening the calibration window activates Cam3 and turns Cam2 off.
        app.Click("AutomaticToggle");
        app.Click("CalibrateWindowButton");
        app.Wait(0.1f);
        Assert.True(app.Find("Cam3").activeSelf);
        Assert.False(app.Find("Cam2").activeSelf);
        // An unpaid restart returns the orientation type to automatic (see Job10), so the lock
        // part starts unlocked.
        app.Restart();

        app.Tilt(0f, 1f, 0f);
        // The lock keeps the current orientation, landscape right, and shows the highlight sprite.
        // Unlocking lets the next frames take up portrait down.
        app.Click("OrientationLockButton");
        Assert.Equal("OrientationLockHighlight", app.Get<Image>("SettingsButtonPanel/OrientationLockButton").sprite.name);
        app.Tilt(-1f, 0f, 0f);
        Assert.Equal("LandscapeRight", app.Accel.Orientation);
        Assert.True(app.Find("Cam1").activeSelf);
        app.Click("OrientationLockButton");
        app.Wait(0.1f);
        Assert.Equal("PortraitDown", app.Accel.Orientation);
        Assert.True(app.Find("Cam2").activeSelf);
    }

    [Fact]
    public void Job05_UnitsConvertTheReadingOnBothPanels()
    {
        using App app = new App(0.17f, -0.98f, 0f);
        app.OpenSettings();
        app.Click("PercentageToggle");
        app.Wait(0.1f);
        // Percentage is 100 × tan: 100 × 0.17/0.98 = 17.35, shown as 17.3, and both panels switch
        // their unit.
        Assert.Equal("17.3", app.Text(Angle));
        Assert.Equal("%", app.Text(Unit));
        Assert.Equal("%", app.Text("VerticalWindowPanel/VerticalAnglePanel/UnitText"));
        // In portrait the vertical reading converts the same way.
        app.Tilt(0.98f, 0.17f, 0f, 3f);
        Assert.Equal("17.3", app.Text(VerticalAngle));
        app.Tilt(0.17f, -0.98f, 0f, 3f);
        app.Click("MilimeterPerMeterToggle");
        app.Wait(0.1f);
        // mm/m is 1000 × 0.1735 ≈ 173 with no decimals; in/ft is 12 × 0.1735 = 2.08, shown as 2.1.
        Assert.Equal("173", app.Text(Angle));
        Assert.Equal("mm/m", app.Text(Unit));
        app.Click("InchPerFootToggle");
        app.Wait(0.1f);
        Assert.Equal("2.1", app.Text(Angle));
        Assert.Equal("in/ft", app.Text(Unit));
        app.Click("DegToggle");
        app.Wait(0.1f);
        Assert.Equal("9.8", app.Text(Angle));
        Assert.Equal("deg", app.Text("VerticalWindowPanel/VerticalAnglePanel/UnitText"));
    }

    [Fact]
    public void Job06_HoldFreezesTheReadingAndTheBubble()
    {
        using App app = new App(0.17f, -0.98f, 0f);
        // While hold is on, tilting to about 19.9 degrees changes neither the text nor the bubble.
        app.Click("HoldButton");
        app.Tilt(0.34f, -0.94f, 0f);
        Assert.Equal("9.8", app.Text(Angle));
        Assert.Equal(-0.28f, app.Find("Bubble").transform.position.x, 2);

        app.Click("HoldButton");
        app.Wait(0.1f);
        // Release takes up the tilt within 0.1 s: atan(0.34/0.94) = 19.88 shows 19.9, and the
        // bubble goes to -0.57, about twice the -0.28 at 9.84 degrees.
        Assert.Equal("19.9", app.Text(Angle));
        Assert.Equal(-0.57f, app.Find("Bubble").transform.position.x, 2);
    }

    [Fact]
    public void Job07_ZeroReferenceMakesTheTiltZeroInLandscapeAndPortrait()
    {
        using App app = new App(0.17f, -0.98f, 0f);
        // Unpaid, the button first opens the paid-or-ads panel and the reference is not yet
        // applied, so the relative label stays off.
        app.Click("ZeroReferenceButton");
        Assert.True(app.Find("BoughtOrAdsPanel").activeSelf);
        Assert.False(app.Get<Text>("MainWindowPanel/RelativeText").enabled);

        // Watching the ad applies the pending reference: the current 9.84 degrees reads 0.0, and
        // the bubble centres.
        app.Click("ViewAdsButton");
        app.Wait(0.1f);
        Assert.Equal("0.0", app.Text(Angle));
        Assert.Equal("0.00", app.Find("Bubble").transform.position.x.ToString("F2"));
        Assert.True(app.Get<Text>("MainWindowPanel/RelativeText").enabled);
        Assert.True(app.Get<Text>("MainWindowPanel/Relative2Text").enabled);
        Assert.Equal("ZeroRefHighlight", app.Get<Image>("MainWindowPanel/ZeroReferenceButton").sprite.name);
        // Relative to the stored 9.84, a 20-degree roll reads 20 - 9.84 = 10.16, shown as 10.2.
        Roll(app, 20f);
        Assert.Equal("10.2", app.Text(Angle));

        // A second click clears the reference with no further ad and gives the raw 20.0.
        app.Click("ZeroReferenceButton");
        app.Wait(0.1f);
        Assert.Equal("20.0", app.Text(Angle));
        Assert.False(app.Get<Text>("MainWindowPanel/RelativeText").enabled);

        // The vertical panel keeps its own reference, which is set and cleared the same way in
        // portrait.
        app.Tilt(0.98f, 0.17f, 0f);
        app.Click("VerticalZeroReferenceButton");
        app.Wait(0.1f);
        Assert.Equal("0.0", app.Text(VerticalAngle));
        Assert.True(app.Get<Text>("VerticalWindowPanel/VerticalRelativeText").enabled);
        app.Click("VerticalZeroReferenceButton");
        app.Wait(0.1f);
        Assert.Equal("9.8", app.Text(VerticalAngle));
        Assert.False(app.Get<Text>("VerticalWindowPanel/VerticalRelativeText").enabled);
    }

    [Fact]
    public void Job08_CalibrationCorrectsTheReadingsAndLastsARestart()
    {
        // a sensor that reads 5 degrees of roll when the phone stands level in landscape left
        using App app = new App();
        Roll(app, 5f);
        Assert.Equal("5.0", app.Text(Angle));
        app.OpenSettings();
        app.Click("CalibrateWindowButton");
        app.Wait(1f);
        // The window opens on the face-up step, whose calibrate button is refused; Skip moves on
        // to the landscape-left step.
        Assert.Equal("PhoneFaceUp0", app.Get<Animator>("Phone").stateName);
        Assert.Equal("CalibrateButton cannot be pressed", Player.Click("CalibrateButton"));
        app.Click("SkipButton");
        app.Wait(1f);
        Assert.Equal("PhoneLandscapeLeft0", app.Get<Animator>("Phone").stateName);
        Assert.StartsWith("Stand the phone in landscape left", app.Text("CalibrateProccessWindow/CalibrateTextPanel/CalibrateText"));
        // Each step takes two readings: after the first and 5.5 s, the phone animation shows the
        // 180-degree pose, and Skip is refused until the second reading is taken.
        app.Click("CalibrateButton");
        app.Wait(5.5f);
        Assert.Equal("PhoneLandscapeLeft180", app.Get<Animator>("Phone").stateName);
        Assert.Equal("SkipButton cannot be pressed", Player.Click("SkipButton"));
        app.Click("CalibrateButton");
        app.Wait(5.5f);
        // Skipping the three remaining steps ends the process. Only the landscape-left toggle then
        // shows a stored calibration.
        for (int pair = 0; pair < 3; pair++)
        {
            app.Click("SkipButton");
            app.Wait(0.1f);
        }
        app.Wait(3.5f);
        Assert.False(app.Find("CalibrateProccessWindow").activeSelf);
        Assert.True(app.Get<Toggle>("SettingsWindowPanel/LandscapeLeftToggle").isOn);
        Assert.False(app.Get<Toggle>("SettingsWindowPanel/FaceUpToggle").isOn);
        app.Click("SettingsWindowPanel/CloseButton");
        // With the landscape-left calibration, the 5-degree roll now reads 0.0.
        Assert.Equal("0.0", app.Text(Angle));

        app.Restart();
        // Unlike the unpaid settings that Job10 resets, the calibration survives the restart.
        Assert.Equal("0.0", app.Text(Angle));
        app.OpenSettings();
        app.Wait(0.1f);
        Assert.True(app.Get<Toggle>("SettingsWindowPanel/LandscapeLeftToggle").isOn);
        // Reset clears the stored calibration, so after the next restart the raw 5.0 shows again.
        app.Click("ResetCalibrationButton");
        app.Wait(0.1f);
        Assert.False(app.Get<Toggle>("SettingsWindowPanel/LandscapeLeftToggle").isOn);
        app.Restart();
        Assert.Equal("5.0", app.Text(Angle));
    }

    [Fact]
    public void Job09_AngleAlarmIsSetSavedAndBeepsWhenTheReadingPassesIt()
    {
        using App app = new App();
        app.Click("SoundButton");
        // Five clicks lower this panel's 15-degree alarm to 10, one degree each.
        for (int i = 0; i < 5; i++)
        {
            app.Click("FifteenPanel/DownButton");
        }
        app.Click("FifteenPanel/CheckToggle");
        app.Wait(0.1f);
        Assert.Equal("10°", app.Text("AngleSoundWindowPanel/FifteenPanel/DisplayPanel/AngleText"));
        app.Click("AngleSoundWindowPanel/CloseButton");
        // Reading the file back shows that the alarm, in slot 1, was already saved.
        GameStateManager.LoadGameState();
        Assert.Equal(10f, GameStateManager.SavedGame.SoundAngleList[1].Angle);
        Assert.True(GameStateManager.SavedGame.SoundAngleList[1].EnabledAngle);

        // 5 degrees is short of the 10-degree alarm; rolling on to 10 reaches it.
        Roll(app, 5f);
        Assert.Equal(0, Beeps(app));
        Roll(app, 10f);
        Assert.NotEqual(0, Beeps(app));
    }

    static int Beeps(App app)
    {
        // Each beep prints a sound line, so this counts all the beeps since launch.
        return System.Text.RegularExpressions.Regex.Matches(app.Output, "sound: beep").Count;
    }

    [Fact]
    public void AlarmBeepsThreeTimesWithinTwoTenthsRearmsHalfADegreeAwayAndNotWithBeepOff()
    {
        using App app = new App();
        app.Click("SoundButton");
        app.Click("FifteenPanel/CheckToggle");
        app.Click("AngleSoundWindowPanel/CloseButton");
        // 14.75 is 0.25 from the 15-degree alarm, outside its 0.2 window, while 14.85 is 0.15 away
        // and gives three beeps.
        Roll(app, 14.75f, 2f);
        Assert.Equal(0, Beeps(app));
        Roll(app, 14.85f, 2f);
        Assert.Equal(3, Beeps(app));
        // 14.6 is only 0.4 away, so the alarm does not rearm. 14.4, at 0.6 and past half a degree,
        // does, and three more beeps follow.
        Roll(app, 14.6f);
        Roll(app, 14.85f, 2f);
        Assert.Equal(3, Beeps(app));
        Roll(app, 14.4f);
        Roll(app, 14.85f, 2f);
        Assert.Equal(6, Beeps(app));

        app.OpenSettings();
        // With beep off, passing from 14 to 15 adds none.
        app.Click("BeepEnabledToggle");
        Roll(app, 14f);
        Roll(app, 15f);
        Assert.Equal(6, Beeps(app));
    }

    [Fact]
    public void Job10_SettingsAreStoredAsTheyChangeAndUnpaidStartFromDefaults()
    {
        using App app = new App();
        app.OpenSettings();
        app.Click("PercentageToggle");
        app.Click("BlueToggle");
        app.Click("VerticalToggle");
        app.Click("ScreenOnToggle");
        app.Click("BeepEnabledToggle");
        // Blue gives the bubble a full blue channel, and the vertical bubble follows with red 0.
        // Turning screen-on off hands sleep back to the system.
        Assert.Equal(1f, app.Get<Renderer>("Bubble").material.color.b);
        Assert.Equal(0f, app.Get<Renderer>("VerticalBubble").material.color.r);
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
        // Loading the file shows each setting was written as it was clicked.
        GameStateManager.LoadGameState();
        Assert.Equal("PercentageToggle", GameStateManager.SavedGame.Mode);
        Assert.Equal("BlueToggle", GameStateManager.SavedGame.BubbleColor);
        Assert.Equal("VerticalToggle", GameStateManager.SavedGame.OrientationType);
        Assert.False(GameStateManager.SavedGame.ScreenOn);
        Assert.False(GameStateManager.SavedGame.BeepEnabled);

        // Unpaid, the restart comes back with the defaults: degrees, yellow, automatic, screen
        // kept on, beep on.
        app.Restart();
        Assert.Equal("DegToggle", GameStateManager.SavedGame.Mode);
        Assert.Equal("YellowToggle", GameStateManager.SavedGame.BubbleColor);
        Assert.Equal("AutomaticToggle", GameStateManager.SavedGame.OrientationType);
        Assert.True(GameStateManager.SavedGame.ScreenOn);
        Assert.True(GameStateManager.SavedGame.BeepEnabled);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(0f, app.Get<Renderer>("Bubble").material.color.b, 1);
        Assert.Equal("deg", app.Text(Unit));
    }

    [Fact]
    public void Job11_PaidOrFreePanelOffersAnAdBuyingRestoringAndClosing()
    {
        using App app = new App(0f, 1f, 0f);
        app.Click("AdsButton");
        app.Wait(0.1f);
        GameObject panel = app.Find("BoughtOrAdsPanel");
        Assert.True(panel.activeSelf);
        // Gravity along +y is landscape right, so the panel is turned 180 degrees about z.
        Assert.Equal(180f, panel.transform.eulerAngles.z, 1);
        Assert.Equal("Buy", app.Text("BoughtOrAdsPanel/BuyButton/BuyText"));

        // Restart set StandInStore to refuse, so Buy shows the failure message and leaves the game
        // unbought, and Restore logs a failure.
        app.Click("BuyButton");
        Assert.True(app.Find("MessagePanel").activeSelf);
        Assert.Contains("Reason: PurchasingUnavailable", app.Text("MessagePanel/DescriptionText"));
        Assert.False(BoughtStateManager.BoughtGame.Bought);
        app.Click("MessagePanel/CloseButton");
        app.Click("RestoreButton");
        Assert.Contains("log: RestorePurchases FAIL", app.Output);

        // an ad watched to its end gives two credits, each opening a paid window once
        app.Click("ViewAdsButton");
        // The ad closes the panel.
        Assert.False(panel.activeSelf);
        for (int credit = 0; credit < 2; credit++)
        {
            app.Click("SettingsButton");
            Assert.True(app.Find("SettingsWindowPanel").activeSelf);
            app.Click("SettingsWindowPanel/CloseButton");
        }
        // A third open finds no credit left and shows the panel in place of the window.
        app.Click("SettingsButton");
        Assert.True(panel.activeSelf);
        Assert.False(app.Find("SettingsWindowPanel").activeSelf);
        app.Click("BoughtOrAdsPanel/CloseButton");
        Assert.False(panel.activeSelf);
        // Closing the panel leaves no window counted as open.
        Assert.False(app.Get<InitGame>("InitGame").WindowOpen);

        app.Click("DirectAdsButton");
        // One line comes from the ViewAdsButton ad and one from DirectAdsButton, two in all.
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(app.Output, "ad: rewardedVideo watched to the end").Count);
    }

    [Fact]
    public void BoughtGameKeepsSettingsAlarmsZeroReferencesAndRecords()
    {
        using App app = new App(0.17f, -0.98f, 0f);
        // The store now approves, so Buy marks the game bought and writes bought.gd.
        UnityEngine.Purchasing.StandInStore.ApprovesPurchases = true;
        app.Click("AdsButton");
        app.Click("BuyButton");
        Assert.True(BoughtStateManager.BoughtGame.Bought);
        Assert.True(File.Exists(Path.Combine(app.Data, "bought.gd")));
        Assert.False(app.Find("BoughtOrAdsPanel").activeSelf);
        app.Click("SettingsButton");
        app.Click("PercentageToggle");
        app.Click("SettingsWindowPanel/CloseButton");
        app.Click("ZeroReferenceButton");
        app.Click("SoundButton");
        app.Click("FifteenPanel/CheckToggle");
        app.Click("AngleSoundWindowPanel/CloseButton");
        app.Click("RecordButton");

        app.Restart();
        // Bought, everything set before the restart comes back: the unit, the zero reference at
        // the 9.8 reading, the enabled alarm and the record.
        Assert.Equal("%", app.Text(Unit));
        Assert.Equal("0.0", app.Text(Angle));
        Assert.True(app.Get<Text>("MainWindowPanel/RelativeText").enabled);
        Assert.True(GameStateManager.SavedGame.SoundAngleList[1].EnabledAngle);
        Assert.True(app.Find("RecordShowButtonPanel").activeSelf);
        Assert.False(app.Find("BoughtOrAdsPanel").activeSelf);
    }

    [Fact]
    public void Job12_RecordHoldsTheReadingAndLastsAReload()
    {
        using App app = new App(0.17f, -0.98f, 0f);
        Assert.False(app.Find("RecordShowButtonPanel").activeSelf);
        // Recording stores the current reading and shows the panel that opens the records.
        app.Click("RecordButton");

        Assert.True(app.Find("RecordShowButtonPanel").activeSelf);
        // A fresh Game2State read from the file shows that the record was saved, not only kept in
        // memory.
        GameStateManager.Saved2Game = new Game2State();
        GameStateManager.LoadGame2State();
        RecordItem record = GameStateManager.Saved2Game.RecordList[0];
        Assert.Equal(1, GameStateManager.Saved2Game.RecordListIndex);
        Assert.Equal("LandscapeLeft", record.Orientation);
        Assert.Equal("9.8", record.MainAngle);
        Assert.Equal("0.0", record.SecondAngle);
        Assert.Equal("deg", record.Unit);
        Assert.True(record.MainLeftDir);
        Assert.False(record.MainRightDir);
        // No zero reference is set, so the main relative field is an empty string.
        Assert.Equal(string.Empty, record.MainZeroRelative);
    }

    [Fact]
    public void EleventhRecordPushesOutTheFirstAndDeleteRemovesOne()
    {
        // Only Game2State is exercised here, without launching the app.
        Game2State state = new Game2State();
        for (int i = 1; i <= 11; i++)
        {
            state.AddRecord(new RecordItem { MainAngle = i.ToString() });
        }
        // The list holds at most ten: the eleventh add drops the oldest and leaves 2 to 11.
        Assert.Equal(10, state.RecordList.Count);
        Assert.Equal("2", state.RecordList[0].MainAngle);
        Assert.Equal("11", state.RecordList[9].MainAngle);

        // Deleting slot 0 shifts the rest down and sets the count to 9; slot 9 stays in the list
        // with no MainAngle.
        state.DeleteRecord(0);
        Assert.Equal(9, state.RecordListIndex);
        Assert.Equal("3", state.RecordList[0].MainAngle);
        Assert.Null(state.RecordList[9].MainAngle);
    }

    [Fact]
    public void Job13_BackClosesAWindowFirstAndTwiceWithin1_3SecondsQuits()
    {
        using App app = new App();
        bool quit = false;
        System.Action onQuit = () => quit = true;
        // Application.quitting is static, so the handler is removed in finally and cannot outlive
        // this test.
        Application.quitting += onQuit;
        try
        {
            app.Click("SoundButton");
            // The first back only closes the open sound window and shows no quit panel.
            Player.Execute("back");
            Assert.False(app.Find("AngleSoundWindowPanel").activeSelf);
            Assert.False(app.Find("QuitPanel").activeSelf);
            // With nothing open, back shows the quit prompt, which hides again 1.3 s later without
            // quitting.
            Player.Execute("back");
            app.Wait(0.1f);
            Assert.True(app.Find("QuitPanel").activeSelf);
            Assert.Equal("Press back again to exit", app.Text("QuitPanel/QuitText"));
            app.Wait(1.3f);
            Assert.False(app.Find("QuitPanel").activeSelf);
            Assert.False(quit);

            // Two backs 1.2 s apart are close enough together to quit.
            Player.Execute("back");
            app.Wait(1.2f);
            Player.Execute("back");
            Assert.True(quit);
        }
        finally
        {
            Application.quitting -= onQuit;
        }
    }

    [Fact]
    public void Job14_LanguageIsTheSystemsSpanishHere()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The UI culture is process-wide, so it is set back in finally.
        CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
        try
        {
            using App app = new App();
            Assert.Contains("text LoadingText: Cargando...", app.FirstScreen);
            Assert.Equal("grados", app.Text(Unit));
            Assert.StartsWith("Gira el teléfono 180 grados", LocalizationManager.Instance.GetLocalizedValue("calibrate_2"));
            // A key with no entry gives the fallback text.
            Assert.Equal("Localized text not found", LocalizationManager.Instance.GetLocalizedValue("calibrate_12"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void Job15_DebugOverlaysFollowTheTilt()
    {
        using App app = new App(0f, -0.98f, -0.17f);
        // Three on-screen debug labels, one of them ending with the frame rate.
        Assert.Contains(GUI.Labels, label => label.EndsWith(" fps)"));
        Assert.Equal(3, System.Linq.Enumerable.Count(GUI.Labels));
        Vector3 up = app.Find("GyroSphere").transform.up;
        // The tilt is 9.84 degrees, and cos 9.84 = 0.985 and sin 9.84 = 0.171 show in the sphere's
        // up; Cam1 pitches by the same 9.8.
        Assert.Equal(0.985f, up.y, 2);
        Assert.Equal(-0.171f, up.z, 2);
        Assert.Equal(9.8f, app.Find("Cam1").transform.eulerAngles.x, 1);
    }

    [Fact]
    public void ArrowFlickersThenPointsTheNewWayAfterTheTiltCrossesLevel()
    {
        using App app = new App(0.17f, -0.98f, 0f);
        app.Wait(2f);
        Assert.True(app.Lit("MainWindowPanel/AnglePanel/LeftDirImage"));
        // The tilt flips to 9.84 degrees the other way at once; the loop counts how often the
        // right arrow's lit state changes over 180 frames.
        Input.acceleration = new Vector3(-0.17f, -0.98f, 0f);
        int changes = 0;
        bool right = false;
        for (int frame = 0; frame < 180; frame++)
        {
            app.Wait(Player.FrameTime);
            changes += app.Lit("MainWindowPanel/AnglePanel/RightDirImage") != right ? 1 : 0;
            right = app.Lit("MainWindowPanel/AnglePanel/RightDirImage");
        }
        // Five changes is an odd count: the arrow flickers and ends lit, and the left arrow is
        // off.
        Assert.Equal(5, changes);
        Assert.True(right);
        Assert.False(app.Lit("MainWindowPanel/AnglePanel/LeftDirImage"));
    }
}
