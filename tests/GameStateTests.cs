/*
 * Round-trips both saved states through their files. Fields of GameState and Game2State are set
 * and both are saved. The in-memory objects are then replaced with new ones, loaded back and
 * compared field by field.
 */
using Assets;
using UnityEngine;
using Xunit;

public class GameStateTests
{
    [Fact]
    public void SavedStatesLoadBackAsTheyWere()
    {
        using App app = new App();
        GameStateManager.SavedGame.Mode = "InchPerFootToggle";
        GameStateManager.SavedGame.CalibrateFaceUpVector = new Vector3(0.1f, 0.2f, -0.97f);
        GameStateManager.SavedGame.SoundAngleList[1] = new SoundAngleItem { Angle = 17f, EnabledAngle = true };
        GameStateManager.Saved2Game.ZeroReferencePortraitUpVector = new Vector3(-0.9f, 0.1f, 0.4f);
        GameStateManager.Saved2Game.AddRecord(new RecordItem { MainAngle = "9.8", Unit = "deg", MainLeftDir = true });
        GameStateManager.SaveGameState();
        GameStateManager.SaveGame2State();

        // With fresh objects, every value asserted below can only come from what the two Load
        // calls read from the data folder.
        GameStateManager.SavedGame = new GameState();
        GameStateManager.Saved2Game = new Game2State();
        GameStateManager.LoadGameState();
        GameStateManager.LoadGame2State();

        Assert.Equal("InchPerFootToggle", GameStateManager.SavedGame.Mode);
        Assert.Equal(-0.97f, GameStateManager.SavedGame.CalibrateFaceUpVector.z);
        Assert.Equal(17f, GameStateManager.SavedGame.SoundAngleList[1].Angle);
        Assert.True(GameStateManager.SavedGame.SoundAngleList[1].EnabledAngle);
        Assert.Equal(-0.9f, GameStateManager.Saved2Game.ZeroReferencePortraitUpVector.x);
        // One AddRecord on the start-up state gives RecordListIndex 1, and that count has to come
        // back with the file.
        Assert.Equal(1, GameStateManager.Saved2Game.RecordListIndex);
        Assert.Equal("9.8", GameStateManager.Saved2Game.RecordList[0].MainAngle);
        Assert.True(GameStateManager.Saved2Game.RecordList[0].MainLeftDir);
    }
}
