/*
 * Runs the play-with-friends screen. When enabled, it makes sure the game client is connecting,
 * clears the room code, shows the coin balance and the current stake tier, and resets the toggles
 * to their defaults. The toggle handlers write the player count and game mode into DB. The keypad
 * handlers build a room code in inputString, and OnJoin submits it. The plus and minus buttons
 * step one shared index through the paired entry and win tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayWithFriendsPanel : MonoBehaviour
{
	public InputField ipf;

	public Text coinsText;

	public GameObject[] tabs;

	/// <summary>
	/// inputString holds the code typed on the keypad, and ipf only mirrors it, so every edit also
	/// rewrites ipf.text.
	/// </summary>
	private string inputString;

	public Toggle toggleCreate;

	public Toggle toggleJoin;

	public Toggle toggleClassic;

	public Toggle toggleQuick;

	public Toggle toggle2P;

	public Toggle toggle4P;

	[Header("CoinsText")]
	public Text entryText;

	public Text winText;

	/// <summary>
	/// count indexes both coin tables and stays between 0 and 11 because the step buttons stop at
	/// the ends. It keeps its value across enables, so the panel reopens on the last tier chosen.
	/// </summary>
	private int count;

	public GameObject startButton;

	private bool isActive = false;

	public GameObject matchPanel;

	/// <summary>
	/// Each entry amount pairs with the win amount at the same index; for example, index 2 gives
	/// 5000 entry and 9500 win.
	/// </summary>
	public int[] entryCoins = new int[12]
	{
		500, 1000, 5000, 10000, 50000, 100000, 500000, 1000000, 5000000, 10000000,
		100000000,1000000000
	};

	public int[] winCoins = new int[12]
	{
		950, 1900, 9500, 19000, 95000, 190000, 950000, 1900000, 9500000, 19000000,
		190000000,1900000000
	};

	private void OnEnable()
	{
		if (DB.Instance.canShowAds)
		{
			AdsHelper.Instance.ShowBannerAd();
		}
		if (Lobby.Instance.myGameClient != null && Lobby.Instance.myGameClient.loadBalancingPeer != null)
		{
			// A client that is connected but not ready is asked to Connect again, while a client
			// that is not connected at all goes through Lobby.ConnectToServer.
			if (!Lobby.Instance.myGameClient.IsConnectedAndReady)
			{
				if (Lobby.Instance.myGameClient.IsConnected)
				{
					Lobby.Instance.myGameClient.Connect();
				}
				else
				{
					Lobby.Instance.ConnectToServer();
				}
			}
		}
		else
		{
			Lobby.Instance.myGameClient.Connect();
		}
		DB.Instance.isBot = false;
		inputString = "";
		ipf.text = inputString;
		coinsText.text = DB.Instance.coins.ToString();
		entryText.text = entryCoins[count].ToString();
		winText.text = winCoins[count].ToString();
		// OnDisable switches 4P, Join and Quick off, so each time the panel opens these checks
		// land on 2P, Create and Classic.
		if (!toggle4P.isOn)
		{
			toggle2P.isOn = true;
		}
		if (!toggleJoin.isOn)
		{
			toggleCreate.isOn = true;
		}
		if (!toggleQuick.isOn)
		{
			toggleClassic.isOn = true;
		}
	}

	private void OnDisable()
	{
		toggle4P.isOn = false;
		toggleJoin.isOn = false;
		toggleQuick.isOn = false;
	}

	public void OnBack()
	{
		SoundManager.PlaySFX("button");
		if (DB.Instance.canShowAds)
		{
			AdsHelper.Instance.RemoveBannerAd();
		}
		gameObject.SetActive(false);
	}

	public void OnCreateToggle(bool On)
	{
		if (On)
		{
			tabs[0].SetActive(true);
			tabs[1].SetActive(false);
		}
	}

	public void OnjoinToggle(bool On)
	{
		if (On)
		{
			tabs[0].SetActive(false);
			tabs[1].SetActive(true);
		}
	}

	public void OnNumbers(int n)
	{
		SoundManager.PlaySFX("button");
		inputString += n.ToString();
		ipf.text = inputString;
	}

	public void OnClear()
	{
		SoundManager.PlaySFX("button");
		inputString = "";
		ipf.text = inputString;
	}

	public void OnCancel()
	{
		SoundManager.PlaySFX("button");
		if (inputString.Length > 0)
		{
			inputString = inputString.Remove(inputString.Length - 1);
			ipf.text = inputString;
		}
	}

	public void OnCreate()
	{
		SoundManager.PlaySFX("button");
		matchPanel.SetActive(true);
	}

	public void OnJoin()
	{
		SoundManager.PlaySFX("button");
		// Codes of any other length do nothing beyond the click sound. A six-character code is
		// stored in DB before the join request is sent, and then the waiting view is shown.
		if (ipf.text.Length == 6)
		{
			DB.Instance.roomId = ipf.text;
			DB.Instance.isRoomId = true;
			Lobby.Instance.JoinRoomById(DB.Instance.roomId);
			MenuController.Instance.friendsWaiting.SetActive(true);
		}
	}

	public void OnP2(bool On)
	{
		if (On)
		{
			Debug.Log("First");
			DB.Instance.playerCount = (int)GameController.PlayerCount.TWOPLAYERS;
		}
	}

	public void OnP4(bool On)
	{
		if (On)
		{
			DB.Instance.playerCount = (int)GameController.PlayerCount.FOURPLAYERS;
		}
	}

	public void OnAddButton()
	{
		SoundManager.PlaySFX("button");
		// betCoins is written only here and in OnSubButton, not when the panel opens.
		if (count != 11)
		{
			count++;
			DB.Instance.betCoins = entryCoins[count];
			entryText.text = entryCoins[count].ToString();
			winText.text = winCoins[count].ToString();
			// Every tier above 0 disables the start button and relabels it, so only the lowest
			// tier can be used to create a room; OnSubButton restores the button when count
			// returns to 0.
			if (count != 0)
			{
				startButton.GetComponent<Button>().interactable = false;
				startButton.transform.GetChild(0).GetComponent<Text>().text = "Coming Soon";
			}
		}
	}

	public void OnSubButton()
	{
		SoundManager.PlaySFX("button");
		if (count != 0)
		{
			count--;
			DB.Instance.betCoins = entryCoins[count];
			entryText.text = entryCoins[count].ToString();
			winText.text = winCoins[count].ToString();
			if (count == 0)
			{
				startButton.GetComponent<Button>().interactable = true;
				startButton.transform.GetChild(0).GetComponent<Text>().text = "Create";
			}
		}
	}

	public void OnClassicMode(bool On)
	{
		if (On)
		{
			DB.Instance.gameMode = 0;
			DB.Instance.GameMode = "0";
		}
	}

	public void OnQuickMode(bool On)
	{
		if (On)
		{
			DB.Instance.gameMode = 1;
			DB.Instance.GameMode = "1";
		}
	}
}
