using UnityEngine;
using Xunit;

public class Accel3DTests
{
    [Fact]
    public void OrientationFollowsTheTypeTheBoundsAndTheLock()
    {
        using App app = new App();
        Assert.Equal("LandscapeLeft", app.Accel.Orientation);
        app.Tilt(0f, 1f, 0f);
        Assert.Equal("LandscapeRight", app.Accel.Orientation);
        app.Tilt(1f, 0f, 0f);
        Assert.Equal("PortraitUp", app.Accel.Orientation);
        app.Tilt(-1f, 0f, 0f);
        Assert.Equal("PortraitDown", app.Accel.Orientation);

        // 44 degrees from landscape left toward face up is still landscape, 46 is face up on that base
        app.Tilt(0f, -1f, 0f);
        app.Tilt(0f, -Mathf.Tan((90f - 44f) * Mathf.Deg2Rad), -1f);
        Assert.Equal("LandscapeLeft", app.Accel.Orientation);
        app.Tilt(0f, -Mathf.Tan((90f - 46f) * Mathf.Deg2Rad), -1f);
        Assert.Equal("FaceUp", app.Accel.Orientation);
        Assert.Equal("LandscapeLeft", app.Accel.BaseOrientation);

        app.Tilt(0f, -1f, 0f);
        GameStateManager.SavedGame.OrientationType = "HorizontalToggle";
        app.Tilt(1f, 0f, 0f);
        Assert.Equal("LandscapeLeft", app.Accel.Orientation);
        GameStateManager.SavedGame.OrientationType = "VerticalToggle";
        app.Tilt(1f, 0f, 0f);
        Assert.Equal("PortraitUp", app.Accel.Orientation);
        app.Tilt(0f, 1f, 0f);
        Assert.Equal("PortraitUp", app.Accel.Orientation);

        GameStateManager.SavedGame.OrientationType = "AutomaticToggle";
        app.Wait(0.1f);
        Assert.Equal("LandscapeRight", app.Accel.Orientation);
        app.Click("OrientationLockButton");
        app.Tilt(-1f, 0f, 0f);
        Assert.Equal("LandscapeRight", app.Accel.Orientation);
        app.Click("OrientationLockButton");
        app.Wait(0.1f);
        Assert.Equal("PortraitDown", app.Accel.Orientation);
    }

    [Fact]
    public void TiltedFaceUpCalibrationReadsLevel()
    {
        // lying face up on a table tilted 5 degrees
        using App app = new App(0f, -System.MathF.Sin(5f * Mathf.Deg2Rad), -System.MathF.Cos(5f * Mathf.Deg2Rad));
        Assert.Equal("FaceUp", app.Accel.Orientation);
        Assert.Equal("5.0", app.Text("MainWindowPanel/AnglePanel/Angle2Text"));

        Vector3 pose = app.Accel.AverageAccel;
        app.Accel.SetCalibrate(new[] { pose, pose, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero });
        app.Wait(0.1f);

        Assert.Equal("0.0", app.Text("MainWindowPanel/AnglePanel/AngleText"));
        Assert.Equal("0.0", app.Text("MainWindowPanel/AnglePanel/Angle2Text"));
        Assert.Equal(Vector3.zero, app.Accel.CalibrateLandscapeLeftVector);
    }
}
