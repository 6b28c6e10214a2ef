/*
 * Keeps the Facebook login state and profile in a lazily made singleton that persists across
 * scenes. InitFB initializes the SDK once and copies its login flag, after which GetProfile sends
 * two Graph requests whose replies fill the id, name and picture; DB.SaveServerData reads that id
 * for the Facebook record. Share, invite and score requests only log their results through
 * OnResult, and callLogout signs out and clears every profile field.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

// Facebook login state, profile, share, invite and score post over the Facebook SDK.
public class FacebookManager : MonoBehaviour
{
    private static FacebookManager instance;
    public static FacebookManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("FacebookManager").AddComponent<FacebookManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    public bool IsLoggedIn;
    public string ProfileName;
    public Sprite ProfilePic;
    public string facebookId;

    public void InitFB()
    {
        // Init runs only once. On later calls the SDK's login flag is copied directly, since
        // SetInit would not be called again.
        if (!FB.IsInitialized)
        {
            FB.Init(SetInit);
        }
        else
        {
            IsLoggedIn = FB.IsLoggedIn;
        }
    }

    void SetInit()
    {
        // The SDK calls this once Init has finished, so IsLoggedIn is only right after that
        // callback.
        IsLoggedIn = FB.IsLoggedIn;
    }

    /*Asks for the player's id, name and picture*/
    public void GetProfile()
    {
        FB.API("/me?fields=id,name", HttpMethod.GET, DisplayProfile);
        FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, DisplayProfilePic);
    }

    void DisplayProfile(IGraphResult result)
    {
        // On an error the id and name keep their previous values, which are null before any
        // successful reply or after callLogout.
        if (result.Error == null)
        {
            facebookId = Convert.ToString(result.ResultDictionary["id"]);
            ProfileName = Convert.ToString(result.ResultDictionary["name"]);
        }
    }

    void DisplayProfilePic(IGraphResult result)
    {
        if (result.Texture != null)
        {
            // The rectangle matches the 128 by 128 picture asked for in GetProfile; the zero
            // Vector2 puts the pivot at the bottom-left corner.
            ProfilePic = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
        }
    }

    public void Share()
    {
        FB.ShareLink(new Uri("https://ludogame.example/"), "Ludo", "Come and play Ludo with me!", null, OnResult);
    }

    public void Invite()
    {
        FB.AppRequest("Come and play Ludo with me!", null, null, null, null, "", "Ludo", OnResult);
    }

    public void ShareWithUsers()
    {
        // The app_users filter offers only friends who already use the app, whereas Invite passes
        // no filter.
        FB.AppRequest("Come and join me, I bet you can't beat my score!", null, new List<object>() { "app_users" }, null, null, "", "Ludo", OnResult);
    }

    /*Posts the player's coins as the score*/
    public void OnPostScore()
    {
        Dictionary<string, string> scoreData = new Dictionary<string, string>();
        // The posted score is the player's coin count, not their level or points.
        scoreData["score"] = DB.Instance.coins.ToString();
        FB.API("/me/scores", HttpMethod.POST, OnResult, scoreData);
    }

    public void callLogout()
    {
        FB.LogOut();
        IsLoggedIn = false;
        ProfileName = null;
        ProfilePic = null;
        facebookId = null;
    }

    void OnResult(IResult result)
    {
        Debug.Log("Facebook: " + result.RawResult);
    }
}
