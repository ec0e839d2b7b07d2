using Xunit;

public class RecordTests
{
    [Fact]
    public void RecordHoldsTheReadingAndLastsAReload()
    {
        using App app = new App(0.17f, -0.98f, 0f);
        Assert.False(app.Find("RecordShowButtonPanel").activeSelf);
        app.Click("RecordButton");

        Assert.True(app.Find("RecordShowButtonPanel").activeSelf);
        GameStateManager.Saved2Game = new Game2State();
        GameStateManager.LoadGame2State();
        RecordItem record = GameStateManager.Saved2Game.RecordList[0];
        Assert.Equal(1, GameStateManager.Saved2Game.RecordListIndex);
        Assert.Equal("LandscapeLeft", record.Orientation);
        Assert.Equal(app.Text("MainWindowPanel/AnglePanel/AngleText"), record.MainAngle);
        Assert.Equal("9.8", record.MainAngle);
        Assert.Equal("deg", record.Unit);
        Assert.True(record.MainLeftDir);
        Assert.False(record.MainRightDir);
        Assert.Equal(string.Empty, record.MainZeroRelative);
    }

    [Fact]
    public void EleventhRecordPushesOutTheFirstAndDeleteRemovesOne()
    {
        Game2State state = new Game2State();
        for (int i = 1; i <= 11; i++)
        {
            state.AddRecord(new RecordItem { MainAngle = i.ToString() });
        }
        Assert.Equal(10, state.RecordList.Count);
        Assert.Equal("2", state.RecordList[0].MainAngle);
        Assert.Equal("11", state.RecordList[9].MainAngle);

        state.DeleteRecord(0);
        Assert.Equal(9, state.RecordListIndex);
        Assert.Equal("3", state.RecordList[0].MainAngle);
        Assert.Null(state.RecordList[9].MainAngle);
    }
}
