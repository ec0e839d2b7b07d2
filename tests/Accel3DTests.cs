/*
 * Checks that calibrating from a face-up pose on a 5-degree slope zeroes both face-up readings.
 * The current averaged reading is passed as the first two of ten calibration vectors, with the
 * rest zero, and the landscape-left calibration vector stays zero.
 */
using UnityEngine;
using Xunit;

public class Accel3DTests
{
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
