/*
 * Moves one pawn of a board game along a graph of tiles and settles the turn that follows. A tap
 * calls MovePointer, which checks turn, state and dice, records online moves through Board, and
 * starts MovingPointer. That coroutine walks tile by tile via nextTile or the seat's turning tile.
 * On the last step it handles arrival home, battles, extra turns or handing over the turn, then
 * re-arms the dice through PlayerDiceArrow. MovingToOutSide walks a captured pawn backward to its
 * home, and the pawn counts on the owning MyPlayer are shared with the rest of the game.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Pointer : MonoBehaviour
{
	/// <summary>
	/// The tile the pawn is currently parented under; every step reparents the pawn and updates
	/// this field.
	/// </summary>
	public GameObject initialTile;
	public GameObject home;
	public MyPlayer parent;
	/// <summary>
	/// OUTSIDE means waiting at home for a six, INSIDE means on the track, and ONHOME means
	/// finished.
	/// </summary>
	public GameController.PointerState pointerState = GameController.PointerState.OUTSIDE;
	/// <summary>
	/// id is compared with the integer value of GameController.Turn, while (int)playerTurn - 1
	/// serves as the player index, so id and turn share numbering. localId is this pawn's slot
	/// within its player.
	/// </summary>
	public int id;
	public int localId;
	public int totalPoints = 57;
	public int travelledPoints = 0;
	/// <summary>
	/// Gates MovePointer; CheckAnim clears it for all four pawns of the moving player after a move.
	/// </summary>
	public bool isRun = false;

	void Start()
	{
	}

	public void MovePointer()
	{
		if (isRun)
		{
			// The roll flag and the turn timer are cleared before the ownership checks below, so
			// they change even when a later check rejects the tap.
			GameController.Instance.isDiceRoll = false;
			if (GameController.Instance.gameType == GameController.GameType.PVP || DB.Instance.isBot)
			{
				GameController.Instance.OnDisableTimer((int)GameController.Instance.playerTurn - 1);
			}
			if (GameController.Instance.gameType == GameController.GameType.PVP && !Lobby.Instance.myGameClient.IsMyTurn)
			{
				return;
			}
			if (id != (int)GameController.Instance.playerTurn)
			{
				return;
			}
			if (GameController.Instance.gameState == GameController.GameState.DICEROLL)
			{
				GameController.Instance.PlayerDiceArrowOff();
				return;
			}
			if (pointerState == GameController.PointerState.OUTSIDE)
			{
				// A pawn at home leaves only on a six and then moves exactly one step onto the
				// track; any other roll sets the game back to waiting for a roll.
				if (GameController.Instance.currentDiceCount == 6)
				{
					SoundManager.PlaySFX("six");
					pointerState = GameController.PointerState.INSIDE;
					parent.insidePointersCount++;
					if (GameController.Instance.gameType == GameController.GameType.PVP)
					{
						// In online games, the pawn and step count go to Board.SaveData with event
						// code 2 before the local animation starts.
						Board.Instance.pointerId = id;
						Board.Instance.pointerToMove = localId;
						Board.Instance.SaveData(2, 1);
					}
					StartCoroutine(MovingPointer(1, true));
				}
				else
				{
					GameController.Instance.gameState = GameController.GameState.DICEROLL;
					GameController.Instance.PlayerDiceArrowOff();
				}
			}
			else if (pointerState == GameController.PointerState.INSIDE)
			{
				// canMovePointer rejects moves that would pass the seat's limit; in that case, for
				// ids other than 1, the owning player's PerformAction runs instead.
				if (canMovePointer(initialTile.GetComponent<MyTile>().id, GameController.Instance.currentDiceCount))
				{
					if (GameController.Instance.gameType == GameController.GameType.PVP)
					{
						Board.Instance.pointerId = id;
						Board.Instance.pointerToMove = localId;
						Board.Instance.SaveData(2, GameController.Instance.currentDiceCount);
					}
					StartCoroutine(MovingPointer(GameController.Instance.currentDiceCount, true));
				}
				else if (id != 1)
				{
					parent.PerformAction();
				}
			}
			// Turns off highlights and isRun for every pawn of the current player, so no second
			// pawn can be tapped for the same roll.
			highlightAnimOff();
		}
	}

	public IEnumerator MovingPointer(int steps, bool isRealMove)
	{
		int i = 0;
		// Each iteration moves one tile, adds one to travelledPoints and waits 0.25 seconds; only
		// the final iteration decides what happens to the turn.
		while (i < steps)
		{
			MyTile currentTile = initialTile.GetComponent<MyTile>();
			// At the seat's branch tile the pawn moves onto that seat's turningTiles entry instead
			// of following nextTile.
			GameObject turningTile = GetTurningTile(currentTile.id);
			if (turningTile != null)
			{
				gameObject.transform.SetParent(turningTile.transform, false);
				initialTile = turningTile;
			}
			else
			{
				gameObject.transform.SetParent(currentTile.nextTile.transform, false);
				initialTile = currentTile.nextTile;
				// Leaving a tile marked isLast moves one pawn from the inside count to the home
				// count.
				if (currentTile.isLast)
				{
					parent.insidePointersCount--;
					parent.homePointerCount++;
				}
			}
			// Grows the pawn by 0.2 over 0.05 seconds at each step, using the x scale for both
			// axes.
			gameObject.transform.GetComponent<RectTransform>().DOScale(new Vector2(gameObject.transform.localScale.x + 0.2f, gameObject.transform.localScale.x + 0.2f), 0.05f);
			SoundManager.PlaySFX("pawn move");
			travelledPoints++;
			yield return new WaitForSeconds(0.25f);
			bool isBattle = false;
			if (i == steps - 1)
			{
				// If the final step lands on a turning tile, no arrival or battle check is made.
				if (turningTile == null)
				{
					MyTile myChildTile = initialTile.GetComponent<MyTile>();
					if (myChildTile.tileType == GameController.TileType.Destination)
					{
						SoundManager.PlaySFX("finish line");
						pointerState = GameController.PointerState.ONHOME;
						// Arriving with fewer than four pawns home sets isBattle, which keeps the
						// turn with this player below; the fourth arrival does not.
						if (parent.homePointerCount < 4)
						{
							isBattle = true;
						}
						// In game mode 1, the first pawn home hands over the turn at once. Because
						// isBattle is already true, the handover block further down is skipped.
						if (DB.Instance.gameMode == 1 && parent.homePointerCount == 1)
						{
							if (GameController.Instance.gameType == GameController.GameType.PVP)
							{
								if (Lobby.Instance.myGameClient != null)
								{
									Lobby.Instance.myGameClient.HandoverTurnToNextPlayer();
									GameController.Instance.PlayerDiceArrowOff();
									GameController.Instance.ChangeTurn();
									Board.Instance.SaveData((int)Board.GameEvents.PASSSTURN, 0);
								}
							}
							else
							{
								GameController.Instance.PlayerDiceArrowOff();
								GameController.Instance.ChangeTurn();
							}
						}
					}
					else if (myChildTile.tileType != GameController.TileType.Home)
					{
						// On an ordinary tile, CheckForBattle reports whether a capture happened,
						// and a capture also keeps the turn.
						isBattle = myChildTile.CheckForBattle(id, localId);
					}
				}
				GameController.Instance.gameState = GameController.GameState.DICEROLL;
				if (GameController.Instance.gameType == GameController.GameType.PVP || DB.Instance.isBot)
				{
					GameController.Instance.OnEnableTimer((int)GameController.Instance.playerTurn - 1);
				}
				// The turn passes only when there was no battle and the roll was not a six, or
				// when all four pawns are home. For example, a 6 with two pawns home keeps the
				// turn, while a 4 with no capture passes it. Calls with isRealMove false never
				// pass the turn.
				if (!isBattle && (GameController.Instance.currentDiceCount != 6 || parent.homePointerCount == 4))
				{
					if (isRealMove)
					{
						if (GameController.Instance.gameType == GameController.GameType.PVP)
						{
							if (Lobby.Instance.myGameClient != null)
							{
								Lobby.Instance.myGameClient.HandoverTurnToNextPlayer();
								GameController.Instance.PlayerDiceArrowOff();
								GameController.Instance.ChangeTurn();
								Board.Instance.SaveData((int)Board.GameEvents.PASSSTURN, 0);
							}
						}
						else
						{
							GameController.Instance.PlayerDiceArrowOff();
							GameController.Instance.ChangeTurn();
						}
					}
				}
				else if (isRealMove && id != 1 && GameController.Instance.ISComputer)
				{
					GameController.Instance.OnDiceRoll();
				}
			}
			i++;
		}
		// Runs after every move, whether or not the turn passed, to show the dice arrow for
		// whoever now holds the turn.
		PlayerDiceArrow();
	}

	private GameObject GetTurningTile(int currentId)
	{
		// Each seat branches off at its own tile id: 51, 12, 25 and 38 map to turningTiles 0 to 3,
		// and every other tile returns null.
		if (parent.playerPos == GameController.PlayerPosition.BOTTOMLEFT && currentId == 51)
		{
			return GameController.Instance.turningTiles[0];
		}
		if (parent.playerPos == GameController.PlayerPosition.TOPLEFT && currentId == 12)
		{
			return GameController.Instance.turningTiles[1];
		}
		if (parent.playerPos == GameController.PlayerPosition.TOPRIGHT && currentId == 25)
		{
			return GameController.Instance.turningTiles[2];
		}
		if (parent.playerPos != GameController.PlayerPosition.BOTTOMRIGHT || currentId != 38)
		{
			return null;
		}
		return GameController.Instance.turningTiles[3];
	}

	public void MoveToOutSide()
	{
		StartCoroutine(MovingToOutSide());
	}

	private IEnumerator MovingToOutSide()
	{
		bool isMovingBack = true;
		// Steps back through previouseTile every 0.05 seconds until the tile just left matches
		// IsAfterStartTile for the seat. The pawn is then returned to home and removed from
		// insidePointersCount. It is also set to OUTSIDE, placed at local offset (0, 23, 0) and
		// has travelledPoints reset to 0.
		while (isMovingBack)
		{
			MyTile currentTile = initialTile.GetComponent<MyTile>();
			gameObject.transform.SetParent(currentTile.previouseTile.transform, false);
			initialTile = currentTile.previouseTile;
			// The check uses the id of the tile being left, read before the wait.
			bool isHome = IsAfterStartTile(currentTile.id);
			yield return new WaitForSeconds(0.05f);
			if (isHome)
			{
				isMovingBack = false;
				initialTile = home;
				parent.insidePointersCount--;
				gameObject.transform.SetParent(home.transform, false);
				pointerState = GameController.PointerState.OUTSIDE;
				gameObject.transform.GetComponent<RectTransform>().localPosition = new Vector3(0f, 23f, 0f);
				travelledPoints = 0;
			}
		}
	}

	private bool IsAfterStartTile(int tileId)
	{
		// The stop tile is 2, 15, 28 or 41 depending on the seat; any other combination keeps the
		// pawn moving back.
		if (parent.playerPos == GameController.PlayerPosition.BOTTOMLEFT && tileId == 2)
		{
			return true;
		}
		if (parent.playerPos == GameController.PlayerPosition.TOPLEFT && tileId == 15)
		{
			return true;
		}
		if (parent.playerPos == GameController.PlayerPosition.TOPRIGHT && tileId == 28)
		{
			return true;
		}
		if (parent.playerPos == GameController.PlayerPosition.BOTTOMRIGHT && tileId == 41)
		{
			return true;
		}
		return false;
	}

	private bool canMovePointer(int currentId, int steps)
	{
		// The current tile id plus the steps must not exceed the seat's limit of 57, 63, 68 or 73.
		// For example, a bottom-left pawn on tile 54 may move 3 (total 57) but not 4 (total 58). A
		// seat outside these four returns false.
		if (parent.playerPos == GameController.PlayerPosition.BOTTOMLEFT)
		{
			if (currentId + steps <= 57)
			{
				return true;
			}
		}
		else if (parent.playerPos == GameController.PlayerPosition.TOPLEFT)
		{
			if (currentId + steps <= 63)
			{
				return true;
			}
		}
		else if (parent.playerPos == GameController.PlayerPosition.TOPRIGHT)
		{
			if (currentId + steps <= 68)
			{
				return true;
			}
		}
		else if (parent.playerPos == GameController.PlayerPosition.BOTTOMRIGHT && currentId + steps <= 73)
		{
			return true;
		}
		return false;
	}

	private void highlightAnimOff()
	{
		// Maps the turn to an allPlayers index from 0 to 3; any other Turn value changes nothing.
		switch (GameController.Instance.playerTurn)
		{
		case GameController.Turn.PLAYER1:
			CheckAnim(0);
			break;
		case GameController.Turn.PLAYER2:
			CheckAnim(1);
			break;
		case GameController.Turn.PLAYER3:
			CheckAnim(2);
			break;
		case GameController.Turn.PLAYER4:
			CheckAnim(3);
			break;
		}
	}

	private void CheckAnim(int n)
	{
		// Disables the highlight image, its child image and the animator on each pawn's first
		// child, and clears isRun.
		for (int i = 0; i < 4; i++)
		{
			GameController.Instance.allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetComponent<Image>().enabled = false;
			GameController.Instance.allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().enabled = false;
			GameController.Instance.allPlayers[n].pointers[i].gameObject.transform.GetChild(0).GetComponent<Animator>().enabled = false;
			GameController.Instance.allPlayers[n].pointers[i].gameObject.GetComponent<Pointer>().isRun = false;
		}
	}

	private void PlayerDiceArrow()
	{
		// The arrow is child 1 of a PlayerDices entry. Local games show it and enable the matching
		// Dice button, and PLAYER1 is handled the same way against the computer. In a two-player
		// local game, PLAYER2 uses slot 2. Other game types go to ArrowOnPvp.
		switch (GameController.Instance.playerTurn)
		{
		case GameController.Turn.PLAYER1:
			if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER || GameController.Instance.gameType == GameController.GameType.VSCOMPUTER)
			{
				GameController.Instance.PlayerDices[0].transform.GetChild(1).gameObject.SetActive(true);
				GameController.Instance.Dice[0].GetComponent<Button>().interactable = true;
			}
			else
			{
				ArrowOnPvp();
			}
			break;
		case GameController.Turn.PLAYER2:
			if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER)
			{
				if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
				{
					GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(true);
					GameController.Instance.Dice[2].GetComponent<Button>().interactable = true;
				}
				else
				{
					GameController.Instance.PlayerDices[1].transform.GetChild(1).gameObject.SetActive(true);
					GameController.Instance.Dice[1].GetComponent<Button>().interactable = true;
				}
			}
			else
			{
				ArrowOnPvp();
			}
			break;
		case GameController.Turn.PLAYER3:
			if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER)
			{
				GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(true);
				GameController.Instance.Dice[2].GetComponent<Button>().interactable = true;
			}
			else
			{
				ArrowOnPvp();
			}
			break;
		case GameController.Turn.PLAYER4:
			if (GameController.Instance.gameType == GameController.GameType.LOCALMULTIPLAYER)
			{
				GameController.Instance.PlayerDices[3].transform.GetChild(1).gameObject.SetActive(true);
				GameController.Instance.Dice[3].GetComponent<Button>().interactable = true;
			}
			else
			{
				ArrowOnPvp();
			}
			break;
		}
	}

	private void ArrowOnPvp()
	{
		// roomPlayerId is this client's seat, from 1 to 4. The arrow is shown and the dice enabled
		// only when the turn matches that seat; otherwise only the turning player's arrow is
		// hidden. Dice buttons are never disabled here, any other roomPlayerId changes nothing,
		// and two-player games again map PLAYER2 to slot 2.
		switch (GameController.Instance.roomPlayerId)
		{
		case 1:
			switch (GameController.Instance.playerTurn)
			{
			case GameController.Turn.PLAYER1:
				GameController.Instance.PlayerDices[0].transform.GetChild(1).gameObject.SetActive(true);
				GameController.Instance.Dice[0].GetComponent<Button>().interactable = true;
				break;
			case GameController.Turn.PLAYER2:
				if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
				{
					GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
				}
				else
				{
					GameController.Instance.PlayerDices[1].transform.GetChild(1).gameObject.SetActive(false);
				}
				break;
			case GameController.Turn.PLAYER3:
				GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
				break;
			case GameController.Turn.PLAYER4:
				GameController.Instance.PlayerDices[3].transform.GetChild(1).gameObject.SetActive(false);
				break;
			}
			break;
		case 2:
			switch (GameController.Instance.playerTurn)
			{
			case GameController.Turn.PLAYER1:
				GameController.Instance.PlayerDices[0].transform.GetChild(1).gameObject.SetActive(false);
				break;
			case GameController.Turn.PLAYER2:
				if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
				{
					GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(true);
					GameController.Instance.Dice[2].GetComponent<Button>().interactable = true;
				}
				else
				{
					GameController.Instance.PlayerDices[1].transform.GetChild(1).gameObject.SetActive(true);
					GameController.Instance.Dice[1].GetComponent<Button>().interactable = true;
				}
				break;
			case GameController.Turn.PLAYER3:
				GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
				break;
			case GameController.Turn.PLAYER4:
				GameController.Instance.PlayerDices[3].transform.GetChild(1).gameObject.SetActive(false);
				break;
			}
			break;
		case 3:
			switch (GameController.Instance.playerTurn)
			{
			case GameController.Turn.PLAYER1:
				GameController.Instance.PlayerDices[0].transform.GetChild(1).gameObject.SetActive(false);
				break;
			case GameController.Turn.PLAYER2:
				if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
				{
					GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
				}
				else
				{
					GameController.Instance.PlayerDices[1].transform.GetChild(1).gameObject.SetActive(false);
				}
				break;
			case GameController.Turn.PLAYER3:
				GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(true);
				GameController.Instance.Dice[2].GetComponent<Button>().interactable = true;
				break;
			case GameController.Turn.PLAYER4:
				GameController.Instance.PlayerDices[3].transform.GetChild(1).gameObject.SetActive(false);
				break;
			}
			break;
		case 4:
			switch (GameController.Instance.playerTurn)
			{
			case GameController.Turn.PLAYER1:
				GameController.Instance.PlayerDices[0].transform.GetChild(1).gameObject.SetActive(false);
				break;
			case GameController.Turn.PLAYER2:
				if (GameController.Instance.playerCount == GameController.PlayerCount.TWOPLAYERS)
				{
					GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
				}
				else
				{
					GameController.Instance.PlayerDices[1].transform.GetChild(1).gameObject.SetActive(false);
				}
				break;
			case GameController.Turn.PLAYER3:
				GameController.Instance.PlayerDices[2].transform.GetChild(1).gameObject.SetActive(false);
				break;
			case GameController.Turn.PLAYER4:
				GameController.Instance.PlayerDices[3].transform.GetChild(1).gameObject.SetActive(true);
				GameController.Instance.Dice[3].GetComponent<Button>().interactable = true;
				break;
			}
			break;
		}
	}
}
