/*
 * Runs the profile screen. On enable it reads level, coin count, name, per-mode and overall win
 * statistics, and the chosen avatar from DB and shows them. Editing goes through OnModify, then
 * OnCharacterSelection, which previews an avatar into tempCount. OnSave then commits the avatar
 * and the typed name to DB, the menu header, and local and server storage. OnModifyClose hides the
 * editor without committing. Avatar indexes address MenuController.profImage, whose slot 0 can
 * hold the Facebook picture.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Profie : MonoBehaviour {
	public Image ProfileImage;
	public Image ProfileImage2;
	public Text playerName;
	public TextMeshProUGUI coinCount;
	public InputField playerNamrProfile;
	public GameObject Modify;
	public Toggle[] selectedProfile;
    public Image progressfillbar;
    public Text Leveltext;
    public TextMeshProUGUI localData;
    public TextMeshProUGUI computerData;
    public TextMeshProUGUI onlineData;
    public TextMeshProUGUI friendsData;
    public TextMeshProUGUI overallGameCount;
    public TextMeshProUGUI overallWinCount;
    public TextMeshProUGUI winRate;
    public int totalGameCount;
    public int totalWinCount;
    public int  tempCount;
   

    void OnEnable() { 
          if (DB.Instance.canShowAds) {
            AdsHelper.Instance.ShowBannerAd ();
                           }
        Leveltext.text = "Lv." + DB.Instance.LevelCount.ToString();
        // Totals add up the four modes; each mode label reads wins / games, e.g. 3 / 5.
        totalGameCount = DB.Instance.computerGameCount + DB.Instance.localGameCount + DB.Instance.onlineGameCount + DB.Instance.friendsGameCount;
        totalWinCount = DB.Instance.computerWinCount + DB.Instance.localWinCount + DB.Instance.onlineWinCount + DB.Instance.friendsWinCount;
        overallGameCount.text = totalGameCount.ToString();
        overallWinCount.text = totalWinCount.ToString();
        computerData.text = DB.Instance.computerWinCount + " / " + DB.Instance.computerGameCount;
        localData.text = DB.Instance.localWinCount + " / " + DB.Instance.localGameCount;
        onlineData.text = DB.Instance.onlineWinCount + " / " + DB.Instance.onlineGameCount;
        friendsData.text = DB.Instance.friendsWinCount + " / " + DB.Instance.friendsGameCount;
        // Skipped when no games were played, to avoid dividing by zero. The division is on ints,
        // so 3 wins out of 7 games gives 300 / 7 = 42 before the conversion to float.
        if (totalGameCount > 0)
        {
            float percent = totalWinCount * 100 / totalGameCount;
            Debug.Log("Winpercentageee" + percent);
            winRate.text = percent.ToString();
        }
         // ProBarPro rewrites Leveltext in its own "Lv  " format, replacing the text set above.
         ProBarPro();
            coinCount.text = DB.Instance.coins.ToString ();
        playerName.text = DB.Instance.playerNameOnline;
        playerNamrProfile.text = DB.Instance.playerNameOnline;
		if (DB.Instance.FBLogin){
			// Puts the Facebook picture on the first avatar toggle's image so it can be picked in
			// the editor.
			selectedProfile[0].transform.GetChild (1).GetChild(0).transform.GetComponent<Image> ().sprite = FacebookManager.Instance.ProfilePic;
			DB.Instance.SaveData ();
		}
            ProfileImage.sprite = MenuController.Instance.profImage [DB.Instance.ProImageCount];
            DB.Instance.SaveData ();
	}

    public void OnBack() {
		SoundManager.PlaySFX("button");
		if (DB.Instance.canShowAds) {
			AdsHelper.Instance.RemoveBannerAd();
		}
		gameObject.SetActive (false);

	}

    /// <summary>
    /// Uses the same fill rule as the menu bar: playerPoints over Levelpercentage, e.g. 60 of 240
    /// fills 0.25. Once the threshold is reached, the bar empties and the data is saved.
    /// </summary>
    public void ProBarPro()
    {
        float currPoints = DB.Instance.playerPoints;
        float LevelPoints = DB.Instance.Levelpercentage;
        float currPercent = currPoints / LevelPoints;
        progressfillbar.fillAmount = currPercent;
       
        Leveltext.text = "Lv  " + DB.Instance.LevelCount.ToString();
        if (DB.Instance.playerPoints >= LevelPoints)
        {
            progressfillbar.fillAmount = 0;
            Leveltext.text = "Lv  " + DB.Instance.LevelCount.ToString();
            DB.Instance.SaveData();
        }
    }

    public void OnModify() {
		SoundManager.PlaySFX("button");
		Modify.SetActive (true);
		ProfileImage2.sprite = MenuController.Instance.profImage [DB.Instance.ProImageCount];
        // Turning on the toggle for the saved avatar marks it as current when the editor opens.
        selectedProfile[DB.Instance.ProImageCount].isOn = true;

    }

	/// <summary>
	/// Only previews the choice; nothing is stored in DB until OnSave. Case 0 prefers the Facebook
	/// picture and copies it into profImage[0]. Ids outside 0 to 7 are ignored.
	/// </summary>
	public void OnCharacterSelection(int id) {
		SoundManager.PlaySFX("button");
		switch (id) {
		case 0:
			if (FacebookManager.Instance.ProfilePic != null) {
				MenuController.Instance.profImage[0] = FacebookManager.Instance.ProfilePic;
				ProfileImage2.sprite = FacebookManager.Instance.ProfilePic;
			} else {
				ProfileImage2.sprite = MenuController.Instance.profImage [0];
                }
                tempCount = 0;
                break;
		case 1:
			ProfileImage2.sprite = MenuController.Instance.profImage [1];
                tempCount = 1;
                break;
		case 2:
			ProfileImage2.sprite = MenuController.Instance.profImage [2];
                tempCount = 2;
                break;
		case 3:
			ProfileImage2.sprite = MenuController.Instance.profImage [3];
                tempCount = 3;
                break;
		case 4:
			ProfileImage2.sprite = MenuController.Instance.profImage [4];
                tempCount = 4;
                break;
		case 5:
			ProfileImage2.sprite = MenuController.Instance.profImage [5];
                tempCount = 5;
                break;
		case 6:
			ProfileImage2.sprite = MenuController.Instance.profImage [6];
                tempCount = 6;
                break;
		case 7:
			ProfileImage2.sprite = MenuController.Instance.profImage [7];
                tempCount = 7;
                break;
		default:
			break;
		}
	}

	public void OnSave() {
		SoundManager.PlaySFX("button");
		DB.Instance.ProImageCount = tempCount;
		ProfileImage.sprite = MenuController.Instance.profImage [DB.Instance.ProImageCount];
		
            MenuController.Instance.profImgmenu.sprite = MenuController.Instance.profImage [DB.Instance.ProImageCount];
            // Offsets match Menu.playerDetails: slot 0 sits at (0, 0) and the other avatars at (0,
            // -9).
            if (DB.Instance.ProImageCount == 0)
            {
                MenuController.Instance.profImgmenu.transform.localPosition = new Vector2(0, 0);
            }
            else
            {
              MenuController.Instance.profImgmenu.transform.localPosition = new Vector2(0, -9);
        }

        // The typed name is pushed to DB, the menu header and this screen before saving locally
        // and then to the server.
        DB.Instance.playerNameOnline = playerNamrProfile.text;
        MenuController.Instance.PlayerNameMenu.text = DB.Instance.playerNameOnline;
        playerName.text = DB.Instance.playerNameOnline;
		Modify.SetActive (false);
		DB.Instance.SaveData ();
		DB.Instance.SaveServerData ();
	}

	public void OnModifyClose() {
		SoundManager.PlaySFX("button");
		Modify.SetActive (false);
		DB.Instance.SaveData ();
	}
}
