/*
 * Runs the main menu. It shows one CanvasGroup menu at a time with a fade-in, routes the back
 * button between menus and handles level selection. Settings and progress live in PlayerPrefs:
 * TotalLevels counts unlocked levels, SelectedLevel holds the chosen index, and GameMusic is 1 or
 * 0. Selecting a level types its objective into the description letter by letter, then shows the
 * start panel only for an unlocked level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DialogueManagerManual;

public class UIManager : MonoBehaviour
{
    public GameObject canvasObjRef;
    public CanvasGroup[] Menues;
    /// <summary>
    /// Set by OpenMenu; while it is true, Update fades CurrentMenuCG in.
    /// </summary>
    bool canChange = false;
    CanvasGroup CurrentMenuCG;

    public string currentMenu = "MainMenu";
    public float changeSpeed = 2f;
    public Text DescriptionTxt, LevelTxt, MissionTitleTxt, MissionDescriptionTxt;
    public float typingSpeed = 0.5f;
    public string levelDescription = "Hello world!";

    public GameObject GameStartPanel;

    public Text ObjectiveTxt, RewardTxt;

    public GameObject LevelParent;
    public List<Button> LevelButtons = new List<Button>();

    public Sprite Locked, Unlocked;

    int currentLevel = 0;

    public AudioSource MusicSounds;
    public Toggle gameMusicToggle;

    /// <summary>
    /// Stores the choice, then sets mute from the stored value, so PlayerPrefs and the AudioSource
    /// agree.
    /// </summary>
    public void toggleMusic(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetInt("GameMusic", 1);
        }
        else
        {
            PlayerPrefs.SetInt("GameMusic", 0);
        }

        if (PlayerPrefs.GetInt("GameMusic") == 0)
        {
            MusicSounds.mute = true;
        }
        else
        {
            MusicSounds.mute = false;
        }
    }

    void Start()
    {
        Time.timeScale = 1f;

        OpenMenu("MainMenu");

        // First-run defaults: one unlocked level, level 0 selected, music on.
        if (!PlayerPrefs.HasKey("TotalLevels"))
        {
            PlayerPrefs.SetInt("TotalLevels", 1);
        }

        if (!PlayerPrefs.HasKey("SelectedLevel"))
        {
            PlayerPrefs.SetInt("SelectedLevel", 0);
        }

        if (!PlayerPrefs.HasKey("GameMusic"))
        {
            PlayerPrefs.SetInt("GameMusic", 1);
        }


        if (PlayerPrefs.GetInt("GameMusic") == 0)
        {
            gameMusicToggle.isOn = false;
            MusicSounds.mute = true;
        }
        else
        {
            gameMusicToggle.isOn = true;
            MusicSounds.mute = false;
        }

        LevelButtons.Clear();

        // The last child of LevelParent is left out, so 11 children give 10 level buttons.
        for (int i = 0; i < LevelParent.transform.childCount - 1; i++)
        {
            LevelButtons.Add(LevelParent.transform.GetChild(i).gameObject.GetComponent<Button>());
        }

        MissionTitleTxt.text = GameData.Instance.getSelectedMission(0).getName();
        MissionDescriptionTxt.text = GameData.Instance.getSelectedMission(0).getDescription();

        UpdateLevelsUI();

        // Opens on the highest unlocked level: TotalLevels 3 selects index 2.
        SelectLevel(PlayerPrefs.GetInt("TotalLevels") - 1);

        if (DialogueManager.Instance)
            DialogueManager.Instance.setCanvasParent(canvasObjRef);
    }

    void UpdateLevelsUI()
    {
        for (int i = 0; i < LevelButtons.Count; i++)
        {
            // Buttons with an index below TotalLevels are white and the rest grey; with
            // TotalLevels 2, only the first two are white.
            if (i < PlayerPrefs.GetInt("TotalLevels"))
            {
                LevelButtons[i].GetComponent<Image>().color = Color.white;
            }
            else
            {
                LevelButtons[i].GetComponent<Image>().color = Color.grey;
            }
        }
    }

    IEnumerator typeMyMessage(string _message, bool isUnlocked)
    {
        DescriptionTxt.text = string.Empty;
        LevelTxt.text = string.Empty;
        RewardTxt.text = string.Empty;
        if (GameStartPanel.activeInHierarchy)
            GameStartPanel.SetActive(false);

        // One character appears per typingSpeed seconds: at 0.5, a 20-character objective takes 10
        // s before the level details appear.
        foreach (char letter in _message.ToCharArray())
        {
            DescriptionTxt.text += letter;
            yield return new WaitForSeconds(typingSpeed);
        }

        // Shown 1-based: currentLevel 0 reads Level: 1.
        LevelTxt.text = "Level: " + (currentLevel + 1).ToString();
        RewardTxt.text = GameData.Instance.getSelectedLevel(0, currentLevel).getReward().ToString();

        GameStartPanel.SetActive(isUnlocked);

        // Ends this coroutine and any other running on the component.
        StopAllCoroutines();
    }

    void Update()
    {
        if (canChange)
        {
            // Alpha rises by changeSpeed per second, so 2 gives a full fade in 0.5 s. Input is
            // enabled once it reaches exactly 1, which MoveTowards lands on.
            if (CurrentMenuCG.alpha != 1)
            {
                CurrentMenuCG.alpha = Mathf.MoveTowards(CurrentMenuCG.alpha, 1, Time.deltaTime * changeSpeed);
            }
            else
            {
                CurrentMenuCG.interactable = true;
                CurrentMenuCG.blocksRaycasts = true;
                canChange = false;
            }
        }
    }

    public void OpenMenu(string Name)
    {

        // Menus are matched by GameObject name. Every other menu is hidden and made
        // non-interactive at once, while the match fades in through Update. With no match,
        // currentMenu and CurrentMenuCG keep their previous values.
        foreach (CanvasGroup item in Menues)
        {
            if (item.gameObject.name == Name)
            {
                currentMenu = Name;
                CurrentMenuCG = item;
                canChange = true;
            }
            else
            {
                item.alpha = 0;
                item.interactable = false;
                item.blocksRaycasts = false;
            }
        }

        if (currentMenu.Equals("Settings") || currentMenu.Equals("ExitMenu"))
        {
            AdsManagerManual.AdsManager.Instance.OnMenuScreen();
        }

        if (CurrentMenuCG.gameObject.GetComponent<StoreUIManager>())
        {
            CurrentMenuCG.gameObject.GetComponent<StoreUIManager>().UpdateUISettings();
        }

        // Reports the current menu name on every call.
        AdsManagerManual.AdsManager.Instance.UpdateAnalytics(currentMenu);
    }

    public void Back()
    {
        // Back from MainMenu opens the exit prompt, and LevelSelection returns to the Store; menus
        // not listed here ignore it.
        switch (currentMenu)
        {
            case "ExitMenu":
                OpenMenu("MainMenu");
                break;

            case "MainMenu":
                OpenMenu("ExitMenu");
                break;

            case "LevelSelection":
                OpenMenu("Store");
                break;

            case "Settings":
                OpenMenu("MainMenu");
                break;

            case "Store":
                StoreUIManager storeMng = FindObjectOfType<StoreUIManager>();

                // In the Store, back first returns to its Categories submenu and only from there
                // to MainMenu.
                if (storeMng.currentSubmenu == "Categories")
                {
                    OpenMenu("MainMenu");
                    AdsManagerManual.AdsManager.Instance.OnMenuScreen();
                }
                else
                {
                    storeMng.OpenSubmenu("Categories");
                }
                break;
        }
    }

    public void PlayGame()
    {
        DialogueManager.Instance.showLoading("CounterGameplay");
    }

    public void SelectLevel(int lvl)
    {
        currentLevel = lvl;

        // A locked level still becomes currentLevel, so its number and reward are shown, but
        // SelectedLevel is not saved and the start panel stays hidden.
        if (lvl < PlayerPrefs.GetInt("TotalLevels"))
        {
            PlayerPrefs.SetInt("SelectedLevel", lvl);
            levelDescription = GameData.Instance.getSelectedLevel(0, lvl).getObjective();
            // Stopping first keeps a single typing coroutine writing the text.
            StopAllCoroutines();
            StartCoroutine(typeMyMessage(levelDescription, true));
        }
        else
        {
            levelDescription = "You have to complete the previous level";
            StopAllCoroutines();
            StartCoroutine(typeMyMessage(levelDescription, false));
        }
    }

    public void quitApplication()
    {
        Application.Quit();
    }

    public void OnButtonClick(string typeOfButton)
    {
        // Rateus opens the store page for this app's identifier; Share and unknown names do
        // nothing.
        switch (typeOfButton)
        {
            case "Share":
                break;

            case "MoreGames":
                Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
                break;

            case "Rateus":
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
                break;

            case "Privacy":
                Application.OpenURL("https://games.example/privacy-policy/");
                break;
        }
    }
}
