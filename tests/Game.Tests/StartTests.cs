/*
 * Checks that one frame after the first scene's managers and title menu are built, the save
 * manager exists, the language is English, the menu shows the save version, sound follows saved
 * settings and Steam is initialized.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstSceneWakesTheManagersAndStartsTheTitleMenu()
    {
        GameWorld.Reset();
        FirstScene.BuildManagers();
        MainMenu menu = FirstScene.BuildTitleMenu();
        EngineHost.Step();

        Assert.NotNull(SaveDataManager.Instance);
        Assert.Equal("en", LocalizationManager.Instance.currentLanguageSetting);
        Assert.Equal(SaveDataManager.versionString, menu.versionNumText.text);
        Assert.Equal(SaveDataManager.Instance.playerSettings.volumeSound, SoundManager.Instance.soundVolume);
        Assert.True(SteamManager.Initialized);
    }
}
