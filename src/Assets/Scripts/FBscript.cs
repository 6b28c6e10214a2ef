/*
 * Handles Facebook login and logout and keeps coins, level and name in step with a web store that
 * is read by device id or by Facebook id. Awake initializes Facebook and runs DealWithFBMenus for
 * the current session. Once the profile picture is there, DownloadData reads the device record,
 * and its fbLogin value picks CallFBData or CallFBData1. These copy the Facebook record into DB,
 * then either load the Menu scene or update the menu widgets. A 404 leads to creating records and
 * fetching again, and any other error goes to OnDataError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;





public class FBscript : MonoBehaviour
{   
    public static FBscript Instance { get; set; }
    // Awake function from Unity's MonoBehavior
    void Awake()
    {  
        // Each FBscript that wakes overwrites Instance, so the latest one is the one other code
        // reaches.
        Instance=this;
         FacebookManager.Instance.InitFB();
         // With a session already open, this goes straight to the profile and data sync without a
         // new login.
         DealWithFBMenus(FB.IsLoggedIn);

    }

    #region Facebook Login 

    public void FBlogin()
    {
       
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
      
        // Only public_profile is requested, and the outcome arrives in AuthCallBack.
        FB.LogInWithReadPermissions(permissions, AuthCallBack);
     
    }


    void AuthCallBack(IResult result)
    {
        
        // An error or a cancelled login hides the Menu scene's wait panel. A result without error
        // always reaches DealWithFBMenus, which does nothing when not logged in.
        if (result.Error != null)
        {
            AdsHelper.Instance.ShowAlert("FACEBOOK", "Login Error !", null);
            if ((SceneManager.GetActiveScene().name == "Menu"))
            {
                MenuController.Instance.FbWait.SetActive(false);
            }

        }
        else
        {
            if (FB.IsLoggedIn)
            {
                FacebookManager.Instance.IsLoggedIn = true;
                FacebookManager.Instance.GetProfile();

            }
            else
            {
                AdsHelper.Instance.ShowAlert("FACEBOOK", "Login Cancelled", null);
                if ((SceneManager.GetActiveScene().name == "Menu"))
                {
                    MenuController.Instance.FbWait.SetActive(false);
                }

            }

            DealWithFBMenus(FB.IsLoggedIn);
        }



    }



    void DealWithFBMenus(bool isLoggedIn)
    {
        if (isLoggedIn)
        {
            FacebookManager.Instance.GetProfile();

            // The sync waits for the profile picture. Until it is set, WaitForProfilePic polls and
            // calls this method again, which asks FacebookManager for the profile once more.
            if (FacebookManager.Instance.ProfilePic != null)
            {
                // Only on the first Facebook login is the profile image index reset to 0 and DB.FB
                // set, so later logins keep the index.
                if (!DB.Instance.FB)
                {
                    DB.Instance.ProImageCount = 0;
                    DB.Instance.FB = true;
                  
                }
                DB.Instance.FBLogin = true;
                DB.Instance.GuestLogin = false;
                DB.Instance.SaveData();
                if ((SceneManager.GetActiveScene().name == "DataDownload"))
                {
                  StartCoroutine(DownloadData());
                }
                else
                {
                    StartCoroutine(DownloadData());
                }

            }
            else
            {
                StartCoroutine("WaitForProfilePic");
            }
        }

    }

   
    IEnumerator WaitForProfileName()
    {

        // Polls once per frame while ProfileName is null, then reruns DealWithFBMenus with the
        // current login state.
        while (FacebookManager.Instance.ProfileName == null)
        {
            yield return null;
        }

        DealWithFBMenus(FB.IsLoggedIn);

    }

    IEnumerator WaitForProfilePic()
    {

        // Polls once per frame with no time limit, so the sync waits for as long as ProfilePic
        // stays null.
        while (FacebookManager.Instance.ProfilePic == null)
        {
            yield return null;
        }

        DealWithFBMenus(FB.IsLoggedIn);

    }



    #endregion



    public void Share()
    {
        FacebookManager.Instance.Share();

    }

    public void Invite()
    {
        FacebookManager.Instance.Invite();
    }

    public void ShareWithUsers()
    {
        FacebookManager.Instance.ShareWithUsers();
    }

    public void logout()
    {


        // The DB flags are cleared in every scene, but they are saved and the UI is reset only in
        // the Menu scene.
        FacebookManager.Instance.callLogout();
        DB.Instance.FB = false;
        DB.Instance.FBLogin = false;

        if (SceneManager.GetActiveScene().name == "Menu")
        {
            MenuController.Instance.FBLogout.SetActive(false);
            MenuController.Instance.FBLogin.SetActive(true);
            DB.Instance.ProImageCount = 0;
            // Shows slot 0 of profImage again, which CallFBData may have replaced with the
            // Facebook picture.
            MenuController.Instance.profImgmenu.sprite = MenuController.Instance.profImage[DB.Instance.ProImageCount];
            MenuController.Instance.profImgmenu.transform.localPosition = new Vector2(0, -9.0f);

            DB.Instance.isMenu = false;
            DB.Instance.SaveData();
            SceneManager.LoadScene("DataDownload");
        }
    }

    // POST DATA TO LEADERBOARD

    public void PostScore()
    {
        

        // Scores are posted only with an open Facebook session, and otherwise nothing happens.
        if (FB.IsLoggedIn)
        {
            FacebookManager.Instance.OnPostScore();
        }
     
    }

    void OnOk2()
    {

        StartCoroutine(Delay());

    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1);
        FacebookManager.Instance.Share();
    }

    public void FBLoginRep()
    {
        FacebookManager.Instance.GetProfile();
        // Unlike DealWithFBMenus, this skips the server sync and opens the Menu scene directly. If
        // the picture is missing, WaitForProfilePic resumes through DealWithFBMenus, not through
        // this method.
        if (FacebookManager.Instance.ProfilePic != null)
        {

            DB.Instance.FBLogin = true;
            DB.Instance.GuestLogin = false;
            if (!DB.Instance.FB)
            {
                DB.Instance.ProImageCount = 0;
                DB.Instance.FB = true;
            }
            // SaveData still runs because LoadScene completes in a later frame.
            SceneManager.LoadScene("Menu");
            DB.Instance.SaveData();

        }
        else
        {
            StartCoroutine("WaitForProfilePic");
        }

    }

    IEnumerator DownloadData()
    {
        string url = "https://ludogame.api.example/api/store/get/" + SystemInfo.deviceUniqueIdentifier;

        WWW _www = new WWW(url);
		yield return _www;
		if (_www.error == null)
		{
			

			Dictionary<string, object> dict = Json.Deserialize(_www.text) as Dictionary<string, object>;

			DB.Instance.fbLogin = Convert.ToInt32(dict["fbLogin"]);

			// fbLogin 0 leads to CallFBData1 and 1 leads to CallFBData. Any other value starts no
			// coroutine and leaves the scene as it is.
			if (DB.Instance.fbLogin == 0)
			{
				StartCoroutine(CallFBData1());
			}
			else if (DB.Instance.fbLogin == 1)
			{
				StartCoroutine(CallFBData());
			}

		}else if (_www.error == "404 Not Found"){

			StartCoroutine(CallFBData());

		}
		else
		{
			OnDataError();
		}

        // SaveData runs after every outcome, before any coroutine started above has finished its
        // request.
        DB.Instance.SaveData();
	}

    #region Create New Facebook Data

    public void CreateFbData()
	{
		string url = "https://ludogame.api.example/api/store/save";

		WWWForm form = new WWWForm();

		// The Facebook id is sent as deviceId, the same id that CallFBData puts in its fetch URL.
		form.AddField("deviceId", FacebookManager.Instance.facebookId);
        form.AddField("fbName", FacebookManager.Instance.ProfileName);
		// The record gets the current coins plus 2500, so a device with 1000 coins posts 3500.
		form.AddField("fbCoins", (DB.Instance.coins + 2500));
		form.AddField("fbLevel", DB.Instance.LevelCount);
		form.AddField("fbLogin", "1");

		WWW _www = new WWW(url, form);

        DB.Instance.SaveData();

		StartCoroutine(WaitForRequest(_www));
	}

	IEnumerator WaitForRequest(WWW _www)
	{
		yield return _www;

		if (_www.error == null)
		{
			SaveServerData();

		}
		else
		{
			OnDataError();
		}
	}


	#endregion

	#region Create New Data

	public void SaveServerData()
	{
		string url = "https://ludogame.api.example/api/store/save";
		WWWForm form = new WWWForm();



		// The device record is posted with fbLogin 1, level 1 and the current coins as guestCoins.
		form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);
		form.AddField("guestCoins", DB.Instance.coins);
		form.AddField("guestLevel", "1");
		form.AddField("fbLogin", "1");

		WWW _www = new WWW(url, form);

        DB.Instance.SaveData();

		StartCoroutine(WaitForRequest1(_www));



	}

	IEnumerator WaitForRequest1(WWW _www)
	{
		yield return _www;

		if (_www.error == null)
		{
			// On success the device record is read again, and its fbLogin picks the next step.
			StartCoroutine(DownloadData());

		}
		else
		{
			OnDataError();
		}
	}

	#endregion
 
	#region Create New Facebook Data

	public void CreateFbFirstData()
    {
        string url = "https://ludogame.api.example/api/store/save";

        WWWForm form = new WWWForm();

        form.AddField("deviceId", FacebookManager.Instance.facebookId);
        form.AddField("fbName", FacebookManager.Instance.ProfileName);
        // A first Facebook record starts from a fixed 2500 coins and level 1, whatever the local
        // progress is.
        form.AddField("fbCoins", 2500);
        form.AddField("fbLevel", "1");
        form.AddField("fbLogin", "1");

        WWW _www = new WWW(url, form);

        DB.Instance.SaveData();

		StartCoroutine(WaitForRequest2(_www));
	}

	IEnumerator WaitForRequest2(WWW _www)
	{
		yield return _www;

		if (_www.error == null)
		{
			StartCoroutine(CallFBData());

		}
		else
		{
			OnDataError();
		}
	}

	#endregion

	#region FB Data
    IEnumerator CallFBData()
    {
        // The Facebook record is fetched by Facebook id, and its coins and level overwrite the
        // local values.
        string url = "https://ludogame.api.example/api/store/get/" + FacebookManager.Instance.facebookId;

        WWW _www = new WWW(url);
		yield return _www;
		if (_www.error == null)
		{
			Dictionary<string, object> dict = Json.Deserialize(_www.text) as Dictionary<string, object>;
            DB.Instance.fbLogin = Convert.ToInt32(dict["fbLogin"]);
            DB.Instance.fbName = Convert.ToString(dict["fbName"]);
            DB.Instance.fbCoins = Convert.ToInt32(dict["fbCoins"]);
            DB.Instance.fbLevel = Convert.ToInt32(dict["fbLevel"]);

            // Names longer than 7 characters are cut to their first 8, so a 9-letter name loses
            // its last letter and an 8-letter name stays whole.
            if(DB.Instance.fbName.Length >7){
				DB.Instance.playerNameOnline = DB.Instance.fbName.Substring(0,8);
            }else{
				DB.Instance.playerNameOnline = DB.Instance.fbName;
            }
            DB.Instance.coins = DB.Instance.fbCoins;
            DB.Instance.LevelCount = DB.Instance.fbLevel;

            // Outside DataDownload, MenuController.Instance must exist, because the menu widgets
            // are updated directly.
            if ((SceneManager.GetActiveScene().name == "DataDownload"))
            {
                SceneManager.LoadScene("Menu");
            }
            else
            {
                MenuController.Instance.FbWait.SetActive(false);
                MenuController.Instance.FBLogout.SetActive(true);
                MenuController.Instance.FBLogin.SetActive(false);
                MenuController.Instance.profImgmenu.sprite = FacebookManager.Instance.ProfilePic;
                MenuController.Instance.PlayerNameMenu.text = FacebookManager.Instance.ProfileName;
                // Replaces slot 0 of profImage with the Facebook picture. Logout later shows this
                // same slot.
                MenuController.Instance.profImage[0] = FacebookManager.Instance.ProfilePic;
                MenuController.Instance.profImgmenu.transform.localPosition = new Vector2(0, 0.0f);
                // Sets playerNameOnline to the full profile name, overriding the 8-character cut
                // above.
                DB.Instance.playerNameOnline = FacebookManager.Instance.ProfileName;
                DB.Instance.ProImageCount = 0;
                DB.Instance.SaveData();
                MenuController.Instance.CoinCountMenu.text = DB.Instance.coins.ToString();
            }

		}

		else if (_www.error == "404 Not Found")
		{
			// A missing Facebook record is created with the starting values and then read back
			// through CallFBData.
			CreateFbFirstData();
		}
		else
		{
			OnDataError();
		}
	}

    /// <summary>
    /// Works like CallFBData except on a 404. Then SaveServerData posts the device record with
    /// fbLogin 1 and reruns DownloadData, which branches on the device record again.
    /// </summary>
    IEnumerator CallFBData1()
    {
        string url = "https://ludogame.api.example/api/store/get/" + FacebookManager.Instance.facebookId;

        WWW _www = new WWW(url);
		yield return _www;
		if (_www.error == null)
		{
			Dictionary<string, object> dict = Json.Deserialize(_www.text) as Dictionary<string, object>;
            DB.Instance.fbLogin = Convert.ToInt32(dict["fbLogin"]);
            DB.Instance.fbName = Convert.ToString(dict["fbName"]);
            DB.Instance.fbCoins = Convert.ToInt32(dict["fbCoins"]);
            DB.Instance.fbLevel = Convert.ToInt32(dict["fbLevel"]);

            if (DB.Instance.fbName.Length > 7)
            {
                DB.Instance.playerNameOnline = DB.Instance.fbName.Substring(0, 8);
            }
            else
            {
                DB.Instance.playerNameOnline = DB.Instance.fbName;
            }
            DB.Instance.coins = DB.Instance.fbCoins;
            DB.Instance.LevelCount = DB.Instance.fbLevel;
            if ((SceneManager.GetActiveScene().name == "DataDownload"))
            {
                SceneManager.LoadScene("Menu");
            }
            else
            {
                MenuController.Instance.FbWait.SetActive(false);
                MenuController.Instance.FBLogout.SetActive(true);
                MenuController.Instance.FBLogin.SetActive(false);
                MenuController.Instance.profImgmenu.sprite = FacebookManager.Instance.ProfilePic;
                MenuController.Instance.PlayerNameMenu.text = FacebookManager.Instance.ProfileName;
                MenuController.Instance.profImage[0] = FacebookManager.Instance.ProfilePic;
                MenuController.Instance.profImgmenu.transform.localPosition = new Vector2(0, 0.0f);
                DB.Instance.playerNameOnline = FacebookManager.Instance.ProfileName;
                DB.Instance.ProImageCount = 0;
                DB.Instance.SaveData();
                MenuController.Instance.CoinCountMenu.text = DB.Instance.coins.ToString();
            }

		}

		else if (_www.error == "404 Not Found")
		{
			SaveServerData();
		}
		else
		{
			OnDataError();
		}
	}

    /*The data could not be fetched or saved: says so, and the menu goes on with the data kept on the device*/
    void OnDataError()
    {
        AdsHelper.Instance.ShowAlert("FACEBOOK", "Connection Error !", null);
        if ((SceneManager.GetActiveScene().name == "DataDownload"))
        {
            SceneManager.LoadScene("Menu");
        }
        else
        {
            MenuController.Instance.FbWait.SetActive(false);
        }
    }
    #endregion
}
