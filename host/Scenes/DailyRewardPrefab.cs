using UnityEngine;
using UnityEngine.UI;

// Builds the Prefabs/DailyReward prefab in code: the Calendar with its seven days (each with its collected mark as
// child 2), the reward alert (collect or double by a video), the coin total and the coins that fly to it.
public static class DailyRewardPrefab
{
    public static GameObject Build()
    {
        var root = Ui.Obj("DailyReward");
        var c = root.AddComponent<Calendar>();
        Ui.Text("DailyRewardTitle", root, "Daily reward");
        c.CoinImage = Ui.Image("RewardCoinIcon", root);
        c.totalcoinCount = Ui.Text("RewardCoins", root);
        c.days = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            var day = c.days[i] = Ui.Obj("Day" + (i + 1), root);
            Ui.Text("Day" + (i + 1) + "Label", day, "Day " + (i + 1));
            Ui.Text("Day" + (i + 1) + "Coins", day, c.coins[i].ToString());
            Ui.Text("Day" + (i + 1) + "Collected", day, "Collected").gameObject.SetActive(false);
        }
        Ui.Button("RewardOk", root, () => c.Invoke("OnOk", 0f), "OK");    // OnOk is private: called as the scene's event does, by name
        c.Star = Ui.Obj("RewardStar", root, false);
        c.rewardAlert = Ui.Obj("RewardAlert", root);
        Ui.Text("RewardAlertText", c.rewardAlert, "Watch a video to double your reward?");
        Ui.Button("RewardDouble", c.rewardAlert, c.DoubleReward, "Double");
        Ui.Button("RewardCollect", c.rewardAlert, c.NoReward, "Collect");
        c.CoinAnimParent = Ui.Obj("RewardCoinAnim", root);
        c.coinsAnimImgs = new GameObject[5];
        for (int i = 0; i < 5; i++) c.coinsAnimImgs[i] = Ui.Image("FlyingCoin" + (i + 1), c.CoinAnimParent).gameObject;
        Ui.Button("RewardStore", root, c.OnStore, "Store");
        return root;
    }
}
