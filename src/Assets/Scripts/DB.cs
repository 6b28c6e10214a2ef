/*
 * Holds the player's coins, level, names, login choice, settings, daily-reward state and win
 * statistics in one persistent singleton, which is made and loaded from PlayerPrefs on first
 * access to Instance. Callers change the public fields directly, then call SaveData to write every
 * saved field back and SaveServerData to post coins, name and level to the server, as AdsHelper
 * does after doubling a daily reward. The current-game fields appear in neither SaveData nor
 * LoadData, so they start from their initializers on each run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The player's data and settings: kept in PlayerPrefs, the record also on the game's server.
public class DB : MonoBehaviour
{
    private static DB instance;
    public static DB Instance
    {
        get
        {
            if (instance == null)
            {
                // LoadData runs only here, once, when the object is first made; later reads of
                // Instance return the same in-memory fields, including changes not yet saved.
                instance = new GameObject("DB").AddComponent<DB>();
                // Keeps the object, and so the loaded data, alive across scene loads; without it
                // the next scene would make and load a fresh copy.
                DontDestroyOnLoad(instance.gameObject);
                instance.LoadData();
            }
            return instance;
        }
    }

    // Player
    public int coins;
    public string playerNameOnline = "Guest";
    public int LevelCount = 1;
    public int Levelpercentage = 100;                   //Points needed for the next level
    public int playerPoints;
    public int ProImageCount;
    /// <summary>
    /// Saved per index under the keys PlayerNameDB0 to PlayerNameDB3, so the array's length decides
    /// how many keys are written and read.
    /// </summary>
    public string[] PlayerNameDB = { "Player 1", "Player 2", "Player 3", "Player 4" };

    // Login
    public bool FB, FBLogin, GuestLogin;
    public int fbLogin;
    public string guestName, fbName;
    public int guestCoins, guestLevel, fbCoins, fbLevel;

    // Settings
    public bool isSoundOn = true, isMusicOn = true, canShowAds = true;

    // Daily reward
    public int calenderCount;
    public DateTime oldDate, startDay;
    public bool isCalenderLoad;

    // Statistics
    public int computerGameCount, computerWinCount, localGameCount, localWinCount;
    public int onlineGameCount, onlineWinCount, friendsGameCount, friendsWinCount;

    // Current game (not saved)
    public int playerCount = (int)GameController.PlayerCount.TWOPLAYERS, gamesType, gameMode, playerColor, betCoins = 500;      //The bet starts at the first entry
    public string GameMode = "0", RoomType = "1", roomId;
    public int RoomId;
    public bool isBot, isTimer, isRoomId, isMenu, ExitInterAd;
    public bool computerGO, localGO, onlineGO, friendsGO;
    public List<string> oppPlayerName = new List<string>();

    public void SaveData()
    {
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.SetString("playerNameOnline", playerNameOnline);
        PlayerPrefs.SetInt("LevelCount", LevelCount);
        PlayerPrefs.SetInt("Levelpercentage", Levelpercentage);
        PlayerPrefs.SetInt("playerPoints", playerPoints);
        PlayerPrefs.SetInt("ProImageCount", ProImageCount);
        // The loop follows the array's length, so resizing PlayerNameDB changes which keys are
        // stored without other edits.
        for (int i = 0; i < PlayerNameDB.Length; i++)
            PlayerPrefs.SetString("PlayerNameDB" + i, PlayerNameDB[i]);
        // PlayerPrefs has no bool type, so flags are stored as 1 or 0 and LoadData compares with
        // 1.
        PlayerPrefs.SetInt("FB", FB ? 1 : 0);
        PlayerPrefs.SetInt("FBLogin", FBLogin ? 1 : 0);
        PlayerPrefs.SetInt("GuestLogin", GuestLogin ? 1 : 0);
        PlayerPrefs.SetInt("fbLogin", fbLogin);
        // A null name is stored as an empty string, so after LoadData these fields are empty
        // rather than null.
        PlayerPrefs.SetString("guestName", guestName ?? "");
        PlayerPrefs.SetString("fbName", fbName ?? "");
        PlayerPrefs.SetInt("guestCoins", guestCoins);
        PlayerPrefs.SetInt("guestLevel", guestLevel);
        PlayerPrefs.SetInt("fbCoins", fbCoins);
        PlayerPrefs.SetInt("fbLevel", fbLevel);
        PlayerPrefs.SetInt("isSoundOn", isSoundOn ? 1 : 0);
        PlayerPrefs.SetInt("isMusicOn", isMusicOn ? 1 : 0);
        PlayerPrefs.SetInt("canShowAds", canShowAds ? 1 : 0);
        PlayerPrefs.SetInt("calenderCount", calenderCount);
        // DateTime is stored as its Ticks in a string, because ticks are a long and PlayerPrefs
        // integers are only 32-bit. The DateTime Kind is not stored.
        PlayerPrefs.SetString("oldDate", oldDate.Ticks.ToString());
        PlayerPrefs.SetString("startDay", startDay.Ticks.ToString());
        PlayerPrefs.SetInt("computerGameCount", computerGameCount);
        PlayerPrefs.SetInt("computerWinCount", computerWinCount);
        PlayerPrefs.SetInt("localGameCount", localGameCount);
        PlayerPrefs.SetInt("localWinCount", localWinCount);
        PlayerPrefs.SetInt("onlineGameCount", onlineGameCount);
        PlayerPrefs.SetInt("onlineWinCount", onlineWinCount);
        PlayerPrefs.SetInt("friendsGameCount", friendsGameCount);
        PlayerPrefs.SetInt("friendsWinCount", friendsWinCount);
        // Writes the preferences to disk at once instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    void LoadData()
    {
        // Each field's current value is the default, so a first run keeps the initializers, for
        // example LevelCount 1 and Levelpercentage 100.
        coins = PlayerPrefs.GetInt("coins", coins);
        playerNameOnline = PlayerPrefs.GetString("playerNameOnline", playerNameOnline);
        LevelCount = PlayerPrefs.GetInt("LevelCount", LevelCount);
        Levelpercentage = PlayerPrefs.GetInt("Levelpercentage", Levelpercentage);
        playerPoints = PlayerPrefs.GetInt("playerPoints", playerPoints);
        ProImageCount = PlayerPrefs.GetInt("ProImageCount", ProImageCount);
        for (int i = 0; i < PlayerNameDB.Length; i++)
            PlayerNameDB[i] = PlayerPrefs.GetString("PlayerNameDB" + i, PlayerNameDB[i]);
        // Missing login flags read as 0, that is false, while sound, music and ads further down
        // default to 1 and so start on.
        FB = PlayerPrefs.GetInt("FB", 0) == 1;
        FBLogin = PlayerPrefs.GetInt("FBLogin", 0) == 1;
        GuestLogin = PlayerPrefs.GetInt("GuestLogin", 0) == 1;
        fbLogin = PlayerPrefs.GetInt("fbLogin", fbLogin);
        guestName = PlayerPrefs.GetString("guestName", "");
        fbName = PlayerPrefs.GetString("fbName", "");
        guestCoins = PlayerPrefs.GetInt("guestCoins", guestCoins);
        guestLevel = PlayerPrefs.GetInt("guestLevel", guestLevel);
        fbCoins = PlayerPrefs.GetInt("fbCoins", fbCoins);
        fbLevel = PlayerPrefs.GetInt("fbLevel", fbLevel);
        isSoundOn = PlayerPrefs.GetInt("isSoundOn", 1) == 1;
        isMusicOn = PlayerPrefs.GetInt("isMusicOn", 1) == 1;
        canShowAds = PlayerPrefs.GetInt("canShowAds", 1) == 1;
        calenderCount = PlayerPrefs.GetInt("calenderCount", calenderCount);
        // With no saved value the string "0" gives a DateTime of zero ticks, equal to
        // DateTime.MinValue, for both dates.
        oldDate = new DateTime(long.Parse(PlayerPrefs.GetString("oldDate", "0")));
        startDay = new DateTime(long.Parse(PlayerPrefs.GetString("startDay", "0")));
        // Statistics default to 0 outright, not to the current field values, though these are also
        // 0 on a first run.
        computerGameCount = PlayerPrefs.GetInt("computerGameCount", 0);
        computerWinCount = PlayerPrefs.GetInt("computerWinCount", 0);
        localGameCount = PlayerPrefs.GetInt("localGameCount", 0);
        localWinCount = PlayerPrefs.GetInt("localWinCount", 0);
        onlineGameCount = PlayerPrefs.GetInt("onlineGameCount", 0);
        onlineWinCount = PlayerPrefs.GetInt("onlineWinCount", 0);
        friendsGameCount = PlayerPrefs.GetInt("friendsGameCount", 0);
        friendsWinCount = PlayerPrefs.GetInt("friendsWinCount", 0);
    }

    /*Posts the player's record to the store: the Facebook one when logged in with Facebook, else this device's guest one*/
    public void SaveServerData()
    {
        WWWForm form = new WWWForm();
        // FBLogin picks the record: the Facebook one is keyed by the id FacebookManager got from
        // GetProfile, the guest one by this device's identifier.
        if (FBLogin)
        {
            form.AddField("deviceId", FacebookManager.Instance.facebookId);
            form.AddField("fbName", playerNameOnline);
            form.AddField("fbCoins", coins);
            form.AddField("fbLevel", LevelCount);
            // Only the Facebook branch sends fbLogin. The guest form carries the same values under
            // guest field names.
            form.AddField("fbLogin", "1");
        }
        else
        {
            form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);
            form.AddField("guestName", playerNameOnline);
            form.AddField("guestCoins", coins);
            form.AddField("guestLevel", LevelCount);
        }
        // The WWW object is not kept, so the call returns at once and the server's reply is not
        // read.
        new WWW("https://ludogame.api.example/api/store/save", form);
    }
}
