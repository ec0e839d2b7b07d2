using System.IO;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void StartupHandsOverToBubbleLevelWhichReadsTheTilt()
    {
        using App app = new App();
        Player.Execute("accel 0.17 -0.98 0");
        Player.Execute("wait 1");

        Assert.Matches(@"text MainWindowPanel/AnglePanel/AngleText: (9\.[5-9]|10\.[0-4])\r?\n", Player.Show());
        Assert.True(File.Exists(Path.Combine(app.Data, "bl3d10.gd")));
        Assert.True(File.Exists(Path.Combine(app.Data, "bl3d2v1.gd")));
    }
}
