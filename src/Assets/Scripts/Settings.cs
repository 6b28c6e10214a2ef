/*
 * Runs the settings panel. On enable it syncs the sound and music icons with DB, shows either the
 * Facebook login or the logout button, and hides the banner ad. The sound and music handlers flip
 * a DB flag, set the matching volume to 1 or 0, swap the icon and save. The other buttons play the
 * click sound and hand off to an external link, a mail draft or the Facebook helper.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
	public Image SoundIcon;
	public Image MusicIcon;
	public Sprite[] SoundImages;
	public Sprite[] MusicImages;

	void OnEnable () {
		SoundDetails ();

		if (DB.Instance.FBLogin) {
			MenuController.Instance.FBLogout.SetActive (true);
			MenuController.Instance.FBLogin.SetActive (false);
		}
		else {
			MenuController.Instance.FBLogin.SetActive (true);
			MenuController.Instance.FBLogout.SetActive (false);
		}
		if (DB.Instance.canShowAds) {
			AdsHelper.Instance.RemoveBannerAd ();
		}
	}

	void Update () {
	}

	/// <summary>
	/// Icon index 0 is the on image and 1 the off image, the same convention SoundDetails uses.
	/// </summary>
	public void OnSound() {
		SoundManager.PlaySFX("button");
		DB.Instance.isSoundOn = !DB.Instance.isSoundOn;
		SoundManager.SetVolumeSFX(DB.Instance.isSoundOn ? 1 : 0);
		if (DB.Instance.isSoundOn) {
			SoundIcon.sprite = SoundImages [0];
		} else {
			SoundIcon.sprite = SoundImages [1];	
		}
		DB.Instance.SaveData ();
	}

	public void OnMusic() {
		SoundManager.PlaySFX("button");
		DB.Instance.isMusicOn = !DB.Instance.isMusicOn;
		SoundManager.SetVolumeMusic(DB.Instance.isMusicOn ? 1 : 0); 
		if (DB.Instance.isMusicOn) {
			MusicIcon.sprite = MusicImages [0];
		} else {
			MusicIcon.sprite = MusicImages [1];	
		}
		DB.Instance.SaveData ();
	}

	public void OnBack() {
		SoundManager.PlaySFX("button");
		if (DB.Instance.canShowAds) {
			AdsHelper.Instance.RemoveBannerAd ();
		}
		gameObject.SetActive (false);
	}

	public void OnAbout() {
		SoundManager.PlaySFX ("button");
		Application.OpenURL ("http://games-studio.example/games/");  

	}

	public void OnFeedback() {
		SoundManager.PlaySFX ("button");
	}

	public void OnRateUs() {
		SoundManager.PlaySFX ("button");
		Application.OpenURL ("https://rate-link.example/app/");
	}

	public void OnHelp() {
		SoundManager.PlaySFX ("button");
		Application.OpenURL ("http://support@games-studio.example/");
	}

	/// <summary>
	/// Only raises the volume for enabled channels; a muted channel's volume is left as it is.
	/// </summary>
	private void SoundDetails() {
		if (DB.Instance.isSoundOn) {
			SoundIcon.sprite = SoundImages [0];
			SoundManager.SetVolumeSFX (1f);
		} else {
			SoundIcon.sprite = SoundImages [1];
		}
		if (DB.Instance.isMusicOn) {
			MusicIcon.sprite = MusicImages [0];
			SoundManager.SetVolumeMusic (1f);
		} else {
			MusicIcon.sprite = MusicImages [1];	
		}
	}

	public void OnFbLogin() {
		SoundManager.PlaySFX ("button");
		// The wait panel is shown before the login call starts.
		MenuController.Instance.FbWait.SetActive (true);
		FBscript.Instance.FBlogin ();
	}

	public void OnFbLogout() {
		SoundManager.PlaySFX ("button");
		FBscript.Instance.logout ();
	}
    public void SendEmail()
    {
            string email = "info@games-studio.example";                             //To give the email id
            string subject = MyEscapeURL("My Subject");                           //To give the subject name 
            string body = MyEscapeURL("");                                        //To give the body message
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

}
