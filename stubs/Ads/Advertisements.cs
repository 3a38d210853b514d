// Stand-in for the ad SDK's rewarded-video result and reward types (namespace UnityEngine.Advertisements).
namespace UnityEngine.Advertisements
{
    public enum RewardVideoResults
    {
        Completed,
        Skipped,
        Failed
    }

    public enum RewardType
    {
        Cash
    }
}
