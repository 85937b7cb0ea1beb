/*
 * Pops up the level-complete box when enabled. It scales the box from zero to full size, then
 * notifies AdsManager, shows the selected level's reward and logs an analytics event named with
 * the level index. When disabled, it shrinks the box and sets the time scale back to 1 once the
 * tween ends.
 */
using UnityEngine;
using AdsManagerManual;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DialogueManagerManual;

public class LevelComplete : MonoBehaviour {
    public Text CashReward;
    public RectTransform myBox;

    private void OnDisable()
    {
        LeanTween.scale(myBox.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEaseInBounce().setOnComplete(()=>{
            Time.timeScale = 1.0f;
        });
    }

    private void OnEnable()
    {
        myBox.GetComponent<RectTransform>().localScale = Vector3.zero;
        LeanTween.scale(myBox.GetComponent<RectTransform>(), Vector3.one, 0.5f).setEaseInBounce().setOnComplete(()=>{
            AdsManager.Instance.OnLevelCompleted();
        });
        // The reward is looked up again from GameData using the level index saved in PlayerPrefs.
        CashReward.text = GameData.Instance.getSelectedLevel(0,PlayerPrefs.GetInt("SelectedLevel")).getReward().ToString();
		string analytics = "Level_Completed_" + PlayerPrefs.GetInt("SelectedLevel").ToString();
		AdsManager.Instance.UpdateAnalytics(analytics);
    }

}
