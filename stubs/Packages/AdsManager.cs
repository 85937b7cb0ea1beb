// Stand-in for the ad service: no ads are shown; each call prints one line naming it. A rewarded
// video is always ready and ends at once with videoResult (Completed unless a test sets it).
using UnityEngine;

namespace AdsManagerManual
{
    public enum RewardType
    {
        Cash
    }

    public enum RewardedVideoResult
    {
        Completed,
        Skipped,
        Failed
    }

    public class AdsManager : MonoBehaviour
    {
        public static AdsManager Instance = null;

        public delegate void RewardedVideoCallBack(RewardType typeOfReward, RewardedVideoResult resultOfVideo, int valueOfReward);

        public static event RewardedVideoCallBack rewardedVideoCallBack;

        public bool videoReady = true;
        public RewardedVideoResult videoResult = RewardedVideoResult.Completed;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public bool isReadyUnityAdsRewarded()
        {
            return videoReady;
        }

        public bool isRewardBaseLoaded()
        {
            return videoReady;
        }

        public void ShowRewardedVideo(RewardType type, int value)
        {
            print("AdsManager.ShowRewardedVideo " + value + ": " + videoResult);
            rewardedVideoCallBack?.Invoke(type, videoResult, value);
        }

        public void OnHome() { print("AdsManager.OnHome"); }
        public void OnLevelCompleted() { print("AdsManager.OnLevelCompleted"); }
        public void OnLevelFailed() { print("AdsManager.OnLevelFailed"); }
        public void OnLevelPaused() { print("AdsManager.OnLevelPaused"); }
        public void OnMenuScreen() { print("AdsManager.OnMenuScreen"); }
        public void UpdateAnalytics(string eventName) { print("AdsManager.UpdateAnalytics " + eventName); }
    }
}
