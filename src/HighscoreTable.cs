/*
 * Shows one of four leaderboards as rich text, in a global, around-the-user or friends view.
 * Enabling the object or stepping with NextButton or PrevButton first shows the text cached by
 * SaveDataManager for the current board. It then issues a fresh request for the current mode
 * through SteamManagerDwarves. FillLeaderboard turns a list of entries into at most ten coloured
 * rows, then shows them and caches them under the board id. _mode and _leaderboardID are the state
 * every button reads; _leaderboardID indexes titles and wraps between 0 and 3.
 */
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HighscoreTable : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnEnable()
	{
		this.LoadLeaderboard();
	}

	private void Update()
	{
	}

	public void FillLeaderboard(List<SteamManagerDwarves.LeaderboardData> leaderboardData)
	{
		string text = "";
		int rowCount = 0;
		foreach (SteamManagerDwarves.LeaderboardData entry in leaderboardData)
		{
			// Rows around the user are coloured by their rank, the others by their place in the list.
			int place = this._mode == "local" ? entry.rank - 1 : rowCount;
			// Places 0 to 2 open a colour tag. For example, in local mode an entry with rank 3
			// gives place 2 and takes the third colour.
			if (place == 0)
			{
				text += "<color=#c9b037>";
			}
			else if (place == 1)
			{
				text += "<color=#d7d7d7>";
			}
			else if (place == 2)
			{
				text += "<color=#ad8a56>";
			}
			text = string.Concat(new string[]
			{
				text,
				entry.rank.ToString(),
				".<indent=80>",
				entry.username,
				"<indent=350>",
				entry.score.ToString(),
				"</indent></indent>\n"
			});
			// Closes the tag opened above, so rows from place 3 on stay uncoloured.
			if (place < 3)
			{
				text += "</color>";
			}
			rowCount++;
			// Stops at ten rows, the same count each button requests.
			if (rowCount >= 10)
			{
				break;
			}
		}
		// An empty list leaves both the shown text and the cache as they were, so the cached table
		// loaded by LoadLeaderboard stays visible.
		if (text != "")
		{
			this.highscoreText.text = text;
			SaveDataManager.Instance.SaveLeaderboard(this._leaderboardID, text);
		}
	}

	public void GlobalButton()
	{
		this._mode = "global";
		this.MarkButton();
		SteamManagerDwarves.GetLeaderBoardData(this._leaderboardID, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 10);
	}

	public void LocalButton()
	{
		this._mode = "local";
		this.MarkButton();
		SteamManagerDwarves.GetLeaderBoardData(this._leaderboardID, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 10);
	}

	public void FriendsButton()
	{
		this._mode = "friends";
		this.MarkButton();
		SteamManagerDwarves.GetLeaderBoardData(this._leaderboardID, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 10);
	}

	/// <summary>
	/// Resets all three labels to white, then turns only the label for _mode green; an unrecognised
	/// mode leaves all three white.
	/// </summary>
	private void MarkButton()
	{
		this.buttonGlobalText.color = Color.white;
		this.buttonLocalText.color = Color.white;
		this.buttonFriendsText.color = Color.white;
		if (this._mode == "global")
		{
			this.buttonGlobalText.color = Color.green;
			return;
		}
		if (this._mode == "local")
		{
			this.buttonLocalText.color = Color.green;
			return;
		}
		if (this._mode != "friends")
		{
			return;
		}
		this.buttonFriendsText.color = Color.green;
	}

	public void NextButton()
	{
		// Steps through the four boards, with 3 wrapping to 0.
		this._leaderboardID++;
		if (this._leaderboardID > 3)
		{
			this._leaderboardID = 0;
		}
		this.LoadLeaderboard();
	}

	public void PrevButton()
	{
		this._leaderboardID--;
		if (this._leaderboardID < 0)
		{
			this._leaderboardID = 3;
		}
		this.LoadLeaderboard();
	}

	/// <summary>
	/// Shows the title and the cached table at once, then re-runs the button for the current mode,
	/// which re-marks it and requests fresh data. An unrecognised mode requests nothing.
	/// </summary>
	public void LoadLeaderboard()
	{
		this.highscoreTitle.text = LocalizationManager.Instance.GetLocalizedString("Main Menu", this.titles[this._leaderboardID]);
		this.highscoreText.text = SaveDataManager.Instance.LoadLeaderboard(this._leaderboardID);
		if (this._mode == "global")
		{
			this.GlobalButton();
			return;
		}
		if (this._mode == "local")
		{
			this.LocalButton();
			return;
		}
		if (this._mode != "friends")
		{
			return;
		}
		this.FriendsButton();
	}

	public int GetLeaderboardID()
	{
		return this._leaderboardID;
	}

	public TMP_Text highscoreText;

	public TMP_Text highscoreTitle;

	public TMP_Text buttonGlobalText;

	public TMP_Text buttonLocalText;

	public TMP_Text buttonFriendsText;

	private int _leaderboardID;

	/// <summary>
	/// Starts as global, so the first OnEnable requests the global board.
	/// </summary>
	private string _mode = "global";

	/// <summary>
	/// Indexed by _leaderboardID (0 to 3); each string is looked up as a key in the localized "Main
	/// Menu" table.
	/// </summary>
	private List<string> titles = new List<string>
	{
		"Greatest Clan Leaders",
		"Greatest Clan Leaders - Dishonored",
		"Glorious Clan Leaders",
		"Glorious Clan Leaders - Dishonored"
	};
}
