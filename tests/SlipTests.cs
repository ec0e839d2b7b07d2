using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SlipTests
{
    [Fact]
    public void CalibrationLastsARestart()
    {
        // a sensor that reads 5 degrees off when the phone lies flat
        using App app = new App(0f, -System.MathF.Sin(5f * Mathf.Deg2Rad), -System.MathF.Cos(5f * Mathf.Deg2Rad));
        Assert.Equal("5.0", app.Text("MainWindowPanel/AnglePanel/Angle2Text"));
        app.Click("SettingsButton");
        app.Click("ViewAdsButton");
        app.Click("CalibrateWindowButton");
        app.Wait(1f);
        app.Click("CalibrateButton");
        app.Wait(5.5f);
        app.Click("CalibrateButton");
        app.Wait(5.5f);
        for (int pair = 0; pair < 4; pair++)
        {
            app.Click("SkipButton");
            app.Wait(0.1f);
        }
        app.Wait(3.5f);
        Assert.True(app.Get<Toggle>("SettingsWindowPanel/FaceUpToggle").isOn);

        app.Restart();
        Assert.Equal("0.0", app.Text("MainWindowPanel/AnglePanel/Angle2Text"));
        app.Click("SettingsButton");
        app.Click("ViewAdsButton");
        app.Wait(0.1f);
        Assert.True(app.Get<Toggle>("SettingsWindowPanel/FaceUpToggle").isOn);
        Assert.False(app.Get<Toggle>("SettingsWindowPanel/LandscapeLeftToggle").isOn);
    }

    [Fact]
    public void DeclinedPurchaseShowsTheReason()
    {
        using App app = new App();
        app.Click("SettingsButton");
        app.Click("BuyButton");

        Assert.True(app.Find("MessagePanel").activeSelf);
        Assert.Contains("Reason: PurchasingUnavailable", app.Text("MessagePanel/DescriptionText"));
        Assert.False(BoughtStateManager.BoughtGame.Bought);
    }
}
