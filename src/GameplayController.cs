/*
 * Runs one level's UI flow. Awake takes the level index from PlayerPrefs unless Testing is set,
 * looks up that level in mission 0 of GameData and opens the objective panel. Start then hands the
 * same level to GameManager. On completion it raises the saved unlock count, adds the level reward
 * to saved cash and shows the completion panel. The button handlers load scenes through
 * DialogueManager, and GamePause toggles the pause panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using lansaLor;
using AdsManagerManual;
using DialogueManagerManual;

public class GameplayController : MonoBehaviour {

	#region Public Variables
	[Header("Gameplay Variables")]
	public Image PlayerHealthBar;
	/// <summary>
	/// Set in Awake, and stays unset if no GameData instance exists at that point.
	/// </summary>
	private Level _selectedLevel;
	/// <summary>
	/// Index within mission 0. It is overwritten from PlayerPrefs "SelectedLevel" unless Testing is
	/// on, so the Inspector value only matters when testing.
	/// </summary>
	public int SelectedLevel;
	public bool Testing;

	[Space(2)]
	[Header("Tutorial Variables")]
	public GameObject _tutorialPanel;
	public bool isTutorial;
	#endregion

	public GameObject _levelObjectivePanel;
	public GameObject _levelComplete;
	public GameObject _levelFailed;
	public GameObject _levelPaused;
	
	private bool gamePaused;

	#region Unity Methods
	void Awake()
	{
		
		if (!Testing) {
			SelectedLevel = PlayerPrefs.GetInt("SelectedLevel");
		}

		if (GameData.Instance)
        {
            // Every lookup in this class uses mission index 0.
            _selectedLevel = GameData.Instance.getSelectedLevel(0,SelectedLevel);
        }
        // Called from Awake, so the objective panel is already active before the first frame.
        StartGame();	
    }

    void Start(){
        GameManager.instance.setCurrentLevel(_selectedLevel);
    }

    public void SetPlayerHealth(float h){
    	// Health is on a 0–100 scale; for example, 75 gives a fill amount of 0.75.
    	PlayerHealthBar.fillAmount = h / 100f;

    }

	public void updateTargetTxt(int t,int totalTarget){
	}
	#endregion

	private void StartGame(){
		ShowLevelObjective();
	}

	public void ShowLevelObjective(){
		_levelObjectivePanel.SetActive(true);
		_levelObjectivePanel.GetComponent<LevelObjective>().setObjectivePanel(_selectedLevel.getObjective(),_selectedLevel.getReward().ToString(),SelectedLevel);
	}

	#region Victory/Fail
	public void LevelCompleted(){
		// The unlock count only rises when the beaten level is the newest unlocked one. With
		// TotalLevels 3 and SelectedLevel 2 the difference is 1, so TotalLevels becomes 4;
		// replaying level 0 leaves it at 3.
		if (PlayerPrefs.GetInt("TotalLevels") - PlayerPrefs.GetInt("SelectedLevel") == 1)
		{
			PlayerPrefs.SetInt("TotalLevels", PlayerPrefs.GetInt("TotalLevels") + 1);

			// Caps the unlock count at the mission's level count; with 10 levels, a count of 10 or
			// more is set to 10.
			if (PlayerPrefs.GetInt("TotalLevels") >= GameData.Instance.getSelectedMission(0).Levels.Length)
			{
				PlayerPrefs.SetInt("TotalLevels",GameData.Instance.getSelectedMission(0).Levels.Length);
            }

		}
		// The reward is added on every completion, replays of earlier levels included.
		PlayerPrefs.SetInt("TotalCash",PlayerPrefs.GetInt("TotalCash") + _selectedLevel.getReward());
        print("Level Completed");
        _levelComplete.SetActive(true);
	}

	IEnumerator showLevelUpPanel(){
		yield return new WaitForSeconds(2.5f);
		_levelComplete.SetActive(true);
		StopCoroutine(showLevelUpPanel());
	}

	IEnumerator showLevelFailedPanel(){
		print("Level Failed inner");
		yield return new WaitForSeconds(2.5f);
		print("Level Failed after");
		_levelFailed.SetActive(true);
		StopCoroutine(showLevelFailedPanel());
	}

	public void LevelFailed(){
		print("Level Failed");
		_levelFailed.SetActive(true);
	}
    #endregion

    #region Next/Restart/Exit
    public void OnHomePressed() {
        AdsManager.Instance.OnHome();
        DialogueManager.Instance.showLoading("MainMenu");
    }

    public void OnReplayPressed()
    {
        DialogueManager.Instance.showLoading("CounterGameplay");
    }

    public void OnContinueePressed()
    {
        // Moves to the next index and wraps to 0 once it reaches the unlock count. With
        // TotalLevels 4, index 3 becomes 4 and is then reset to 0.
        PlayerPrefs.SetInt("SelectedLevel", PlayerPrefs.GetInt("SelectedLevel") + 1);
        if (PlayerPrefs.GetInt("SelectedLevel") >= PlayerPrefs.GetInt("TotalLevels")){
            PlayerPrefs.SetInt("SelectedLevel",0);
        }
        // Reloading the gameplay scene makes Awake read the new index.
        DialogueManager.Instance.showLoading("CounterGameplay");
    }

    #endregion

    public void GamePause()
    {
        // Calls alternate between pausing and resuming. Pausing only shows the panel; LevelPause
        // sets the paused state and freezes time when that panel is enabled.
        gamePaused = !gamePaused;
        if (gamePaused)
        {
            _levelPaused.SetActive(true);
        }
        else
        {
        	_levelPaused.SetActive(false);
            // Resuming restores normal time and gameplay state here, and LevelPause.OnDisable also
            // sets the time scale to 1 when its closing tween ends.
            Time.timeScale = 1.0f;
            GameManager.instance.gameState = GameState.Gameplay;
        }
    }

    private void ShowTutorial(){
        _tutorialPanel.SetActive(true);
    }

    /// <summary>
    /// Serializable so that each level's start pose, level object and sniper settings can be edited
    /// in the Inspector; SniperBullets defaults to 5.
    /// </summary>
    [System.Serializable]
	public class LevelDesing
	{
		public Transform PlayerStartPose;
		public GameObject LevelObj;

		[Header("Sniper Level")]
		public bool isSniperLevel;
		public int SniperBullets = 5;
		
    }
}
