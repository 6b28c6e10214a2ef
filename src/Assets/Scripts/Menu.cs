/*
 * Drives the main menu screen. On Start it hides the banner ad and marks the menu as active. It
 * fills the coin count, player name, avatar and level bar from the shared DB singleton. It also
 * reopens a mode panel if one of the computerGO, localGO, onlineGO or friendsGO flags is set. The
 * button handlers open panels and write the chosen game type and room type into DB, where the
 * opened panel reads them. The playersPanel indexes 0 to 3 must match the ids passed to
 * OnGameSelectionBtn and the flags checked in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
	public GameObject[] playersPanel;

	public Text coinsText;
	public Text playerName;
	public GameObject SettingsPanel;
	public GameObject ProfilePanel;
    public Image progressfillbar;
    public Text Leveltext;

    void Start() {
		   if (DB.Instance.canShowAds) {
            AdsHelper.Instance.RemoveBannerAd ();
		}
		GameObject.Find ("[DOTween]");
		DB.Instance.isMenu = true;
		coinsText.text = DB.Instance.coins.ToString ();
		playerDetails ();
        Leveltext.text = "Lv." + DB.Instance.LevelCount.ToString();
        ProBarMenu();
        // Each flag is cleared as it is consumed, so its panel reopens only once; if several are
        // set, the first in this order wins and the others stay set.
        if (DB.Instance.computerGO) {
			DB.Instance.computerGO = false;
			playersPanel [0].SetActive (true);
            DB.Instance.gamesType = (int)GameController.GameType.VSCOMPUTER;
        } else if (DB.Instance.localGO) {
			DB.Instance.localGO = false;
			playersPanel [1].SetActive (true);
            DB.Instance.gamesType = (int)GameController.GameType.LOCALMULTIPLAYER;
        } else if (DB.Instance.onlineGO) {
			DB.Instance.onlineGO = false;
			playersPanel [2].SetActive (true);
            DB.Instance.gamesType = (int)GameController.GameType.PVP;
            // RoomType separates the online room (1) from the friends room (0), which share the
            // PVP game type.
            DB.Instance.RoomType = "1";
        } else if (DB.Instance.friendsGO) {
			DB.Instance.friendsGO = false;
			playersPanel [3].SetActive (true);
            DB.Instance.gamesType = (int)GameController.GameType.PVP;
            DB.Instance.RoomType = "0";
        }
	}

	/// <summary>
	/// id picks both the panel index and the game type, mirroring the flags handled in Start; ids
	/// outside 0 to 3 do nothing.
	/// </summary>
	public void OnGameSelectionBtn(int id) {
		SoundManager.PlaySFX("button");
        switch (id)
        {
            case 0:
        // Computer Game Mode
        playersPanel[0].SetActive (true);
                DB.Instance.gamesType = (int)GameController.GameType.VSCOMPUTER;
                break;
            case 1:
        // Local Multiplayer Mode
        playersPanel[1].SetActive(true);
                DB.Instance.gamesType = (int)GameController.GameType.LOCALMULTIPLAYER;
                break;
            case 2:
                // Online Multiplayer Mode
                playersPanel[2].SetActive(true);
                DB.Instance.gamesType = (int)GameController.GameType.PVP;
                DB.Instance.RoomType = "1";
                break;
            case 3:
                // Online Mutual Multiplayer Mode
                playersPanel[3].SetActive(true);
                DB.Instance.gamesType = (int)GameController.GameType.PVP;
                DB.Instance.RoomType = "0";
                break;
            default:
                break;
        }
    }

    public void OnProfile() {
		SoundManager.PlaySFX ("button");
		ProfilePanel.SetActive (true);
	   }

	public void OnSettings() {
		SoundManager.PlaySFX ("button");
		SettingsPanel.SetActive (true);
	}

    public void OnStore()
    {
        SoundManager.PlaySFX("button");
        MenuController.Instance.StorePanel.SetActive(true);
    }
    /// <summary>
    /// Fills the bar with playerPoints divided by Levelpercentage, e.g. 30 of 120 gives 0.25; at or
    /// past the threshold the bar is emptied and the data saved.
    /// </summary>
    public void ProBarMenu()
    {
        float currPoints = DB.Instance.playerPoints;
        float LevelPoints = DB.Instance.Levelpercentage;
        float currPercent = currPoints / LevelPoints;
        progressfillbar.fillAmount = currPercent;
        if (DB.Instance.playerPoints >= LevelPoints)
        { progressfillbar.fillAmount = 0;
            Leveltext.text = "Lv." + DB.Instance.LevelCount.ToString();
            DB.Instance.SaveData();
        }
    }

    void playerDetails()
    {
        // The Facebook picture is used only when logged in with avatar slot 0 chosen; it is
        // written into profImage[0] so other screens that index that shared array show it too.
        if (DB.Instance.FBLogin && DB.Instance.ProImageCount == 0)
        {
            if (FacebookManager.Instance.ProfilePic != null)
            {
                MenuController.Instance.profImgmenu.sprite = FacebookManager.Instance.ProfilePic;
                MenuController.Instance.profImage[0] = FacebookManager.Instance.ProfilePic;
                // Facebook pictures sit at offset (0, 0) and built-in avatars at (0, -9);
                // Profie.OnSave uses the same offsets.
                MenuController.Instance.profImgmenu.transform.localPosition = new Vector2(0, 0);
            }
            else
            {
                MenuController.Instance.profImgmenu.sprite = MenuController.Instance.profImage[DB.Instance.ProImageCount];
            }
            if (FacebookManager.Instance.ProfileName != null)
            {
                playerName.text = FacebookManager.Instance.ProfileName;
                
            }
            else
            {
                playerName.text = DB.Instance.playerNameOnline;
                
            }

            // Whichever name is shown is stored back, so DB keeps the name displayed here.
            DB.Instance.playerNameOnline = playerName.text;
        }
        else
        {
            MenuController.Instance.profImgmenu.sprite = MenuController.Instance.profImage[DB.Instance.ProImageCount];
            MenuController.Instance.profImgmenu.transform.localPosition = new Vector2(0, -9);
            playerName.text = DB.Instance.playerNameOnline;
            DB.Instance.playerNameOnline = playerName.text;
        }
        DB.Instance.SaveData();
    }
}
