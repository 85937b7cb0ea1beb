/*
 * Pops up the level-failed box when enabled. It scales the box to full size, then notifies
 * AdsManager, shows half the level reward and logs an analytics event with the level index. When
 * disabled, it shrinks the box and restores the time scale to 1 after the tween.
 */
using UnityEngine;
using AdsManagerManual;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DialogueManagerManual;

public class LevelFailed : MonoBehaviour {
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
            AdsManager.Instance.OnLevelFailed();
        });
        // Integer division already rounds down, so a reward of 25 shows 12.
        int CashRewardCount = Mathf.FloorToInt(GameData.Instance.getSelectedLevel(0,PlayerPrefs.GetInt("SelectedLevel")).getReward() / 2);
        CashReward.text = CashRewardCount.ToString();

        string analytics = "Level_Failed_" + PlayerPrefs.GetInt("SelectedLevel").ToString();
		 AdsManager.Instance.UpdateAnalytics(analytics);
    }
}
