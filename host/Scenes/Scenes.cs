using UnityEngine;

// Registers every scene and prefab the game loads by name, as Unity's build settings and Resources folder would.
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("DataDownload", DataDownloadScene.Build);
        Engine.AddScene("Menu", MenuScene.Build);
        Engine.AddScene("GamePlay", GamePlayScene.Build);
        Engine.AddPrefab("Prefabs/DailyReward", DailyRewardPrefab.Build);
        Engine.AddPrefab("Prefabs/Store", StorePrefab.Build);
        Engine.AddPrefab("Prefabs/ChatMessages", ChatMessagesPrefab.Build);
    }
}
