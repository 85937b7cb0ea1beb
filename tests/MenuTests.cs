using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static UIManager Menu(int totalLevels = 1)
    {
        Play.Fresh();
        PlayerPrefs.SetInt("TotalLevels", totalLevels);
        Play.Load("MainMenu");
        return Play.Get<UIManager>("UIManager");
    }

    [Fact]
    public void OpenedMenuFadesInAndBackFollowsTheMenuChain()
    {
        UIManager ui = Menu();
        string log = Play.Output(() => Play.Click("SettingsBtn"));
        Assert.Contains("OnMenuScreen", log);
        Assert.Contains("UpdateAnalytics Settings", log);
        Assert.Equal(0f, Play.Get<CanvasGroup>("MainMenu").alpha);
        Assert.False(Play.Get<CanvasGroup>("Settings").interactable);
        Engine.Run(0.6f);
        Assert.Equal(1f, Play.Get<CanvasGroup>("Settings").alpha);
        Assert.True(Play.Get<CanvasGroup>("Settings").interactable);

        string[] chain = { "MainMenu", "ExitMenu", "MainMenu" };
        foreach (string expected in chain)
        {
            ui.Back();
            Assert.Equal(expected, ui.currentMenu);
        }
        ui.OpenMenu("LevelSelection");
        ui.Back();
        Assert.Equal("Store", ui.currentMenu);
        ui.Back();
        Assert.Equal("MainMenu", ui.currentMenu);
    }
}
