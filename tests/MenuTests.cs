/*
 * Checks the main menu: fading between menus, where Back leads from each, the level list with its
 * typed objective, settings kept in PlayerPrefs, outside links and quit, and the store with its
 * cash video. Menu() starts each test from cleared data with a chosen number of unlocked levels.
 * The tests then press buttons through Play and let time pass with Engine.Run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static UIManager Menu(int totalLevels = 1)
    {
        Play.Fresh();
        // Saved before the scene loads, so the menu opens with this unlocked count.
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
        // The old menu is hidden at once, while the new one stays non-interactable until its fade
        // ends, by 0.6 seconds.
        Assert.Equal(0f, Play.Get<CanvasGroup>("MainMenu").alpha);
        Assert.False(Play.Get<CanvasGroup>("Settings").interactable);
        Engine.Run(0.6f);
        Assert.Equal(1f, Play.Get<CanvasGroup>("Settings").alpha);
        Assert.True(Play.Get<CanvasGroup>("Settings").interactable);

        // From Settings, Back goes to MainMenu. From MainMenu it opens ExitMenu, and from there it
        // returns to MainMenu.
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

    [Fact]
    public void StoreBackReturnsToCategoriesBeforeLeaving()
    {
        UIManager ui = Menu();
        Play.Click("StartBtn");
        Play.Click("GunsBtn");
        // Inside a store submenu, Back first returns to the categories and stays in Store; only
        // the next Back leaves.
        ui.Back();
        Assert.Equal("Store", ui.currentMenu);
        Assert.True(Play.Active("Categories"));
        Assert.False(Play.Active("Guns"));
        Assert.Contains("OnMenuScreen", Play.Output(ui.Back));
        Assert.Equal("MainMenu", ui.currentMenu);
    }

    [Fact]
    public void MenuOpensOnTheNewestUnlockedLevelAndTypesItsObjective()
    {
        Menu(2);
        Assert.Equal("Desert Strike", Play.Text("MissionTitle"));
        Assert.Equal("Clear the compound.", Play.Text("MissionDescription"));
        // The objective is typed out: one letter shows at load, and the full text and level number
        // after 1.5 seconds.
        Assert.Equal("F", Play.Text("LevelDescription"));
        Assert.Equal("", Play.Text("LevelNumber"));
        Engine.Run(1.5f);
        Assert.Equal("Find the knife, then kill two terrorists.", Play.Text("LevelDescription"));
        Assert.Equal("Level: 2", Play.Text("LevelNumber"));
        Assert.Equal("150", Play.Text("LevelReward"));
        Assert.True(Play.Active("GameStartPanel"));
        Assert.Equal(Color.white, Play.Get<Image>("Level2").color);
        Assert.Equal(Color.grey, Play.Get<Image>("Level3").color);
        // SelectedLevel is zero-based: 1 is the level shown as Level: 2.
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevel"));
    }

    [Fact]
    public void LockedLevelIsNotSelectedNorStartable()
    {
        Menu(2);
        Play.Click("Level3");
        Engine.Run(1.5f);
        Assert.Equal("You have to complete the previous level", Play.Text("LevelDescription"));
        Assert.Equal("Level: 3", Play.Text("LevelNumber"));
        Assert.False(Play.Active("GameStartPanel"));
        // Level3 lies beyond the two unlocked, so the selection stays put and no start panel
        // shows.
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedLevel"));
    }

    [Fact]
    public void MusicSettingIsSavedAndRestoredAtStart()
    {
        Menu();
        // Setting isOn raises onValueChanged, which saves the setting and mutes the music.
        Play.Find("MusicToggle").GetComponent<Toggle>().isOn = false;
        Assert.Equal(0, PlayerPrefs.GetInt("GameMusic"));
        Assert.True(Play.Get<AudioSource>("Music").mute);
        // Reloaded without Fresh, so the saved value survives and is applied at start.
        Play.Load("MainMenu");
        Assert.True(Play.Get<AudioSource>("Music").mute);
        Assert.False(Play.Get<Toggle>("MusicToggle").isOn);
    }

    [Fact]
    public void LinksOpenTheirAddressesAndQuitEndsTheProgram()
    {
        Menu();
        string log = Play.Output(() =>
        {
            Play.Click("MoreGamesBtn");
            Play.Click("RateusBtn");
            Play.Click("PrivacyBtn");
        });
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Games", log);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.shooter", log);
        Assert.Contains("OpenURL https://games.example/privacy-policy/", log);
        Assert.Equal("", Play.Output(() => Play.Click("ShareBtn")));
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Play.Click("QuitYesBtn");
        // Removed right after the click, so the handler does not stay on the static event for
        // later tests.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void PlayShowsLoadingThenLoadsGameplay()
    {
        Menu();
        Engine.Run(1.5f);
        Play.Click("PlayBtn");
        Assert.True(Play.Active("LoadingPanel"));
        Engine.Frame(0.02f);
        Assert.Equal("CounterGameplay", Engine.sceneName);
        Assert.NotNull(Play.Find("GameController"));
    }

    [Fact]
    public void StoreShowsSavedCashAndOpensSubmenus()
    {
        Menu();
        // Set after the menu loaded, yet shown once Store opens, with no frame run in between.
        PlayerPrefs.SetInt("TotalCash", 40);
        Play.Click("StartBtn");
        Assert.Equal("40", Play.Text("CashText"));
        Play.Click("GunsBtn");
        Assert.Equal("Guns", Play.Get<StoreUIManager>("Store").currentSubmenu);
        Assert.True(Play.Active("Guns"));
        Assert.False(Play.Active("Categories"));
    }

    [Fact]
    public void CompletedCashVideoPaysAndRaisesTheRewardSkippedPaysNothing()
    {
        Menu();
        Play.Click("StartBtn");
        Play.Click("WatchVideoBtn");
        Assert.Equal(10, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal("10", Play.Text("CashText"));
        // A completed video pays 10 and raises AdsCounter to 2, with the shown next reward at 20;
        // a skipped one below changes neither.
        Assert.Equal(2, PlayerPrefs.GetInt("AdsCounter"));
        Assert.Equal("20", Play.Text("VideoReward"));
        Assert.True(Play.Active("DialogueBox"));
        Assert.Contains("recieved 10 $", Play.Text("DialogueMessage"));
        Play.Click("DialogueOk");
        Assert.False(Play.Active("DialogueBox"));

        Play.Get<AdsManagerManual.AdsManager>("AdsManager").videoResult = AdsManagerManual.RewardedVideoResult.Skipped;
        Play.Click("WatchVideoBtn");
        Assert.Equal(10, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(2, PlayerPrefs.GetInt("AdsCounter"));
    }
}
