// Stand-in for the ad and analytics service: no ads are shown; each call logs what the service would have shown or recorded.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    void Awake()
    {
        if (Instance && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SetEvent(string eventName) { Debug.Log("Ads: SetEvent " + eventName); }
    public void ShowBanner() { Debug.Log("Ads: ShowBanner"); }
    public void HideBanner() { Debug.Log("Ads: HideBanner"); }
    public void ShowAdmobInterstetials() { Debug.Log("Ads: ShowAdmobInterstetials"); }
    public void ShowRateUsPopUp() { Debug.Log("Ads: ShowRateUsPopUp"); }
    public void OnLoading() { Debug.Log("Ads: OnLoading"); }
    public void OnExitScreen() { Debug.Log("Ads: OnExitScreen"); }
    public void OnSettingsScreen() { Debug.Log("Ads: OnSettingsScreen"); }
    public void OnMoreGames() { Debug.Log("Ads: OnMoreGames"); }
    public void OnGamePause() { Debug.Log("Ads: OnGamePause"); }
    public void OnGameComplete() { Debug.Log("Ads: OnGameComplete"); }
    public void OnGameFail() { Debug.Log("Ads: OnGameFail"); }
    public void OnReplayButton() { Debug.Log("Ads: OnReplayButton"); }
    public void OnHomeButton() { Debug.Log("Ads: OnHomeButton"); }

    /// <summary>The result the next video reports; only a test sets another than Failed.</summary>
    public RewardVideoResults rewardedVideoResult = RewardVideoResults.Failed;

    /// <summary>
    /// There is no video to show; the result reported is rewardedVideoResult.
    /// </summary>
    public void ShowUnityAds_RewardedVideo(RewardType type, int amount)
    {
        Debug.Log("Ads: ShowUnityAds_RewardedVideo " + type + " " + amount + " (no video available)");
        if (OnRewardedVideoCallBack != null)
        {
            OnRewardedVideoCallBack(rewardedVideoResult, type, amount);
        }
    }
}
