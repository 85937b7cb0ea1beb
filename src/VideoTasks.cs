/*
 * Offers cash for watching a rewarded video ad. The reward is 10 times AdsCounter, a PlayerPrefs
 * value that starts at 1 and rises by one after each completed video, so the third completed watch
 * pays 30. WatchVideo subscribes videoCallBack before showing the ad, and the callback pays out,
 * raises the counter and refreshes the reward text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DialogueManagerManual;
using AdsManagerManual;
public class VideoTasks : MonoBehaviour
{
    public GameObject watchVideoObj;
    public Button watchBtn;
    public Text InfoText;

    public Text rewardText;

    public int counterValue;

    public int currentTask = 0;

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("AdsCounter"))
        {
            PlayerPrefs.SetInt("AdsCounter", 1);
        }

        counterValue = PlayerPrefs.GetInt("AdsCounter");

        // The offer text is written only if an ad is ready at start.
        if (AdsManager.Instance.isReadyUnityAdsRewarded() || AdsManager.Instance.isRewardBaseLoaded())
        {
            InfoText.text = "Get " + (counterValue * 10) + " $";
        }

        rewardText.text = (counterValue * 10).ToString();
    }

    public void WatchVideo()
    {
        if (AdsManager.Instance.isReadyUnityAdsRewarded() || AdsManager.Instance.isRewardBaseLoaded())
        {
            // Subscribed once per request (a second tap does not add it again) and removed in the
            // callback, so one watch is rewarded once.
            AdsManager.rewardedVideoCallBack -= videoCallBack;
            AdsManager.rewardedVideoCallBack += videoCallBack;
            AdsManager.Instance.ShowRewardedVideo(RewardType.Cash, (10 * counterValue));

            StopAllCoroutines();
            StartCoroutine(showAlert(2.0f, "Loading Video..."));
        }
        else
        {
            StopAllCoroutines();
            StartCoroutine(showAlert(2.0f, "Please wait..."));
            rewardText.text = (counterValue * 10).ToString();
        }
    }

    //This function show an alert in info text
    IEnumerator showAlert(float time, string msg)
    {
        InfoText.text = msg;
        yield return new WaitForSeconds(time);
        InfoText.text = string.Empty;
        // Also ends any other alert still pending.
        StopAllCoroutines();
    }

    //Video callback..
    private void videoCallBack(RewardType typeOfReward, RewardedVideoResult resultOfVideo, int valueOfReward)
    {
        // Unsubscribes first, so the handler runs once per request whatever the result.
        AdsManager.rewardedVideoCallBack -= videoCallBack;
        switch (resultOfVideo.ToString())
        {
            case "Completed":
                if (FindObjectOfType<StoreUIManager>())
                {
                    FindObjectOfType<StoreUIManager>().UpdateCash(10 * counterValue);
                }
                // The payout above used the old counter; the new value sets the next reward.
                PlayerPrefs.SetInt("AdsCounter", (PlayerPrefs.GetInt("AdsCounter") + 1));
                counterValue = PlayerPrefs.GetInt("AdsCounter");

                DialogueManager.Instance.ShowDialogueBox("Congrat!", "You have successfully watched video, you have recieved " + valueOfReward + " $ reward.", "OK", "Accept");

                AdsManager.Instance.UpdateAnalytics("Watched_Video");

                StopAllCoroutines();
                StartCoroutine(showAlert(5.0f, "Checking new ads..."));
                break;

            case "Failed":
                break;

            case "Skipped":
                break;
        }

        //again refresh reward text..
        rewardText.text = (counterValue * 10).ToString();
    }
}
