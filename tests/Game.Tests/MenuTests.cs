using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuComesUpAsPlayStartsIt()
    {
        Play("MainMenu");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.NotNull(MainmenuUIControler.m_pIns);
        // At least one label has text.
        Assert.Contains(Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>(), l => l.text != "");
        Assert.Equal(AudioManager.LogoBgMusicFilePath, AudioManager.Instance.currMusicPath);
        Assert.True(AudioManager.Instance.audio.isPlaying);
        NoExceptions();
    }

    [Theory]
    [InlineData(-1, "Battle")]
    [InlineData(2, "Level")]
    public void StartGameLoadsTheNextSceneThroughLoading(int currLevel, string scene)
    {
        Save.CurrLevel = currLevel;
        GameRunningData.Save();
        Play("MainMenu");
        Do("click MainmenuUIControler Invoke_StartGame");
        Assert.True(Loading.Instance.gameObject.activeSelf);
        Assert.True(WaitFor(() => Application.loadedLevelName == scene, 10));
        NoExceptions();
    }

    [Fact]
    public void MusicVolumeSetInTheSettingsIsInTheNextSave()
    {
        Save.CurrLevel = 2;
        GameRunningData.Save();
        Play("MainMenu");
        Click(MainmenuUIControler.m_pIns.transform.Find("SettingButton"));
        // Turning music off stops it playing.
        Click(MainmenuUIControler.m_pIns.Setting.transform.Find("MusicOff"));
        Click(MainmenuUIControler.m_pIns.Setting.transform.Find("Close"));
        Assert.False(AudioManager.Instance.audio.isPlaying);
        // the map saves the game when it opens on a new day
        Do("click MainmenuUIControler Invoke_StartGame");
        Assert.True(WaitFor(() => Application.loadedLevelName == "Level", 10));
        // After quitting, Load reads back what the map saved.
        Do("quit");
        GameRunningData.Load();
        Assert.Equal(0, GameRunningData.Instance.musicVolume);
        // Only music was turned off; sound stays at 1.
        Assert.Equal(1, GameRunningData.Instance.soundVolume);
    }

    [Fact]
    public void MusicTurnedOnBeforeAnyMusicIsLoadedPlaysTheLogoMusic()
    {
        Save.musicVolume = 0;
        // Raising music from 0 with nothing loaded yet starts the logo music.
        AudioManager.Instance.UpdateMusicVolume(1);
        Assert.Equal(AudioManager.LogoBgMusicFilePath, AudioManager.Instance.currMusicPath);
        Assert.True(AudioManager.Instance.audio.isPlaying);
    }

    [Fact]
    public void ExitOffersTheNewbieGiftFirstThenQuits()
    {
        Save.CurrLevel = 2;
        GameRunningData.Save();
        Play("MainMenu");
        Do("key Escape");
        // Escape shows the exit panel.
        Assert.True(MainmenuUIControler.m_pIns.Exit.activeSelf);
        Do("click MainmenuUIControler Invoke_Exit");
        Assert.True(GiftUIControl.Instance.gameObject.activeSelf);
        // Exit opens the gift panel first and does not quit until the panel is closed.
        Assert.False(Engine.QuitRequested);
        Do("click GiftUIControl OnCloseClick");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ServerTimeComesFromTheStandInServer()
    {
        Play("MainMenu");
        Engine.Run(1);
        Assert.True(ServerTime.Instance.syncTimeFlag);
        // The server's time is within 5 seconds of this machine's clock.
        Assert.InRange((ServerTime.Instance.GetTime() - System.DateTime.Now).TotalSeconds, -5, 5);
        Assert.NotEqual("", Save.m_ServerTime);
    }

    [Fact]
    public void WithoutTheServerServerTimeRetriesThenGivesUpAndTheGameGoesOn()
    {
        // There is no Play here, so the time request goes to the closed port.
        Assert.False(ServerTime.Instance.syncTimeFlag);
        Engine.Run(2);
        Assert.False(ServerTime.Instance.syncTimeFlag);
        // With no answer, the saved server time stays empty and no exception is raised.
        Assert.Equal("", Save.m_ServerTime);
        NoExceptions();
    }

    [Fact]
    public void DamageFlashShowsForItsSecond()
    {
        Save.CurrLevel = 0;
        Save.LevelId = 1;
        Save.FinishedGuideZoneID.AddRange(Enumerable.Range(1, 80));
        Play("Battle");
        BattleUIController.Instance.ShowDamageEffect();
        // The flash is still shown at 0.9 seconds and gone by 1.1.
        Engine.Run(0.9f);
        Assert.True(BattleUIController.Instance._damageEffect.activeSelf);
        Engine.Run(0.2f);
        Assert.False(BattleUIController.Instance._damageEffect.activeSelf);
    }
}
