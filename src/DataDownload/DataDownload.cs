/*
 * Runs the login screen. A user with a stored login flag skips the buttons and goes straight to
 * loading. Otherwise the user picks the guest path or the FBscript path, each of which acts only
 * while the OnToggle toggle is on. The guest path fetches this device's record from the server by
 * SystemInfo.deviceUniqueIdentifier, copies name, coins and level into DB, and opens Menu. If the
 * server answers 404, a default record is posted and the fetch runs again once the post succeeds;
 * any other failure opens Menu with the values DB already holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DataDownload : MonoBehaviour
{
    public GameObject LoadingBar;
    public GameObject[] buttons;
    bool isToggle = true;
    public static DataDownload Instance { get; set; }
    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        
        // Keeps the display awake while the downloads run.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        LoadingBar.SetActive(false);
        buttons[0].gameObject.transform.GetComponent<Button>().interactable = true;
        buttons[1].gameObject.transform.GetComponent<Button>().interactable = true;

        if (DB.Instance.FBLogin == true)
        {
            LoadingBar.SetActive(true);
            buttons[0].SetActive(false);
            buttons[1].SetActive(false);
            // Stored login flags bypass the buttons. The FBscript login is deferred by 0.1 s
            // through Invoke, while the guest download starts at once.
            Invoke("LoadFbData", 0.1f);
        } 
        else if(DB.Instance.GuestLogin == true)
        {
            LoadingBar.SetActive(true);
            buttons[0].SetActive(false);
            buttons[1].SetActive(false);
            OnGuestDataLoad();
        }
    }

    void LoadFbData()
    {
        FBscript.Instance.FBlogin();
    }

    public void GuestLogIn()
    {
        if (isToggle)
        {
            LoadingBar.SetActive(true);
            SoundManager.PlaySFX("button");
            DB.Instance.GuestLogin = true;
            buttons[0].gameObject.transform.GetComponent<Button>().interactable = false;
            OnGuestDataLoad();
        }
        // SaveData runs even when the toggle is off and nothing else happens.
        DB.Instance.SaveData();
    }
    void OnGuestDataLoad()
    {
        StartCoroutine(DownloadData());
    }


    public void OnFbLogIn()
    {
        SoundManager.PlaySFX("button");
        if (isToggle)
        {
            LoadingBar.SetActive(true);
            FBscript.Instance.FBlogin();
            buttons[1].gameObject.transform.GetComponent<Button>().interactable = false;
        }
    }

    IEnumerator DownloadData()
    {
        String serverAddress = "https://api.example/api/store/get/" + SystemInfo.deviceUniqueIdentifier;
        WWW _www = new WWW(serverAddress);
        yield return _www;
        if (_www.error == null)
        {
            var dict = MiniJSON.Json.Deserialize(_www.text) as Dictionary<string, object>;
            DB.Instance.fbLogin = Convert.ToInt32(dict["fbLogin"]);
            DB.Instance.guestName = Convert.ToString(dict["guestName"]);
            DB.Instance.guestCoins = Convert.ToInt32(dict["guestCoins"]);
            DB.Instance.guestLevel = Convert.ToInt32(dict["guestLevel"]);
            // Names longer than seven characters are cut to their first eight, so the online name
            // never exceeds eight characters. Example: "Guest12345" becomes "Guest123".
            if (DB.Instance.guestName.Length > 7)
            {
                DB.Instance.playerNameOnline = DB.Instance.guestName.Substring(0, 8);
            }
            else
            {
                DB.Instance.playerNameOnline = DB.Instance.guestName;
            }
            DB.Instance.coins = DB.Instance.guestCoins;
            DB.Instance.LevelCount = DB.Instance.guestLevel;
            SceneManager.LoadScene("Menu");
        }
        else if (_www.error == "404 Not Found")
        {
            SaveServerData();
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }
        // Reached after every branch, so the downloaded or unchanged values are stored locally.
        DB.Instance.SaveData();
    }
    public void OnToggle(bool On)
    {
        if (On)
        {
            isToggle = true;
        }
        else
        {
            isToggle = false;
        }
    }

    /// <summary>
    /// Posts a default record for this device, with 2500 coins, level 1 and fbLogin "0", under the
    /// name Guest followed by the device identifier. WaitForRequest then waits on the post.
    /// </summary>
    public void SaveServerData()
    {
        String serverAddress = "https://api.example/api/store/save";
        WWWForm form = new WWWForm();
        form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);
        form.AddField("guestName", "Guest" + SystemInfo.deviceUniqueIdentifier);
        form.AddField("guestCoins", "2500");
        form.AddField("guestLevel", "1");
        form.AddField("fbLogin", "0");
        

        WWW serverLogging = new WWW(serverAddress, form);

        DB.Instance.SaveData();
        StartCoroutine(WaitForRequest(serverLogging));
    }

    /// <summary>
    /// On success the fetch runs again, so the newly stored values are loaded into DB; on error
    /// Menu opens without them.
    /// </summary>
    IEnumerator WaitForRequest(WWW _www)
    {
        yield return _www;
        if (_www.error == null)
        {
            StartCoroutine(DownloadData());
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }

    }

    /// <summary>
    /// Sends the same default record as SaveServerData except that fbLogin is "2"; its completion
    /// is handled the same way.
    /// </summary>
    public void SaveServerData1()
    {
        String serverAddress = "https://api.example/api/store/save";
        WWWForm form = new WWWForm();
        form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);
        form.AddField("guestName", "Guest" + SystemInfo.deviceUniqueIdentifier);
        form.AddField("guestCoins", "2500");
        form.AddField("guestLevel", "1");
        form.AddField("fbLogin", "2");

        WWW serverLogging = new WWW(serverAddress, form);

        DB.Instance.SaveData();
        StartCoroutine(WaitForRequest1(serverLogging));
    }

    IEnumerator WaitForRequest1(WWW _www)
    {
        yield return _www;
        if (_www.error == null)
        {
            StartCoroutine(DownloadData());
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }

    }

    public void OnPrivacyPolicy()
    {
        Application.OpenURL("http://games.example/privacy");
    }
}
