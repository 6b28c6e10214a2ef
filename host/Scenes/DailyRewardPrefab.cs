using UnityEngine;

// Builds the Prefabs/DailyReward prefab in code.
public static class DailyRewardPrefab
{
    public static GameObject Build()
    {
        return new GameObject("DailyReward");
    }
}
