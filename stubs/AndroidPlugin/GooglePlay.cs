// Plain stand-in for the Android plugin's Google Play Games service (sign-in, leaderboards, achievements).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }
public enum GPCollectionType { COLLECTION_PUBLIC }
public enum GPBoardTimeSpan { TIME_SPAN_ALL_TIME }

public class GooglePlayConnection : EventDispatcher
{
	public static GPConnectionState state;
	/// <summary>Set by a test's own call: the player refuses to sign in.</summary>
	public static bool refuseSignIn;
	public int mode;

	public void start(int connectionMode) { mode = connectionMode; }

	/// <summary>
	/// Here connect succeeds or fails at once and sets state within the call, whereas the plugin's
	/// real sign-in reports back later through callbacks.
	/// </summary>
	public void connect()
	{
		if (refuseSignIn) { dispatch("player_sign_in_failed"); return; }
		state = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected");
	}
}

public class GooglePlayerTemplate
{
	public string name;
}

public class GPLeaderBoard
{
	public string id;
	public int score;
	public int GetScore(GPCollectionType collection, GPBoardTimeSpan span) { return score; }
}

public class GooglePlayManager : EventDispatcher
{
	public GooglePlayerTemplate player;
	public List<string> achievements = new List<string>();
	Dictionary<string, GPLeaderBoard> boards = new Dictionary<string, GPLeaderBoard>();

	static GooglePlayResult Success() { return new GooglePlayResult { isSuccess = true }; }

	public void loadPlayer()
	{
		player = new GooglePlayerTemplate { name = "Local Player" };
		dispatch("player_loaded", Success());
	}

	public void loadLeaderBoards() { dispatch("leaderboards_loeaded", Success()); }
	public void loadAchivments() { dispatch("achievements_loaded", Success()); }

	public void submitScore(string leaderboardName, int score)
	{
		GPLeaderBoard board = GetLeaderBoard(leaderboardName) ?? (boards[leaderboardName] = new GPLeaderBoard { id = leaderboardName });
		if (score > board.score) board.score = score;
		dispatch("score_submited", Success());
	}

	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		GPLeaderBoard board;
		return boards.TryGetValue(leaderboardId, out board) ? board : null;
	}

	public void reportAchievement(string achievementName)
	{
		if (!achievements.Contains(achievementName)) achievements.Add(achievementName);
		dispatch("achievement_updated", Success());
	}

	/// <summary>
	/// Only logs the best score, whereas the plugin opens Google Play's leaderboard screen.
	/// </summary>
	public void showLeaderBoard(string leaderboardName)
	{
		GPLeaderBoard board = GetLeaderBoard(leaderboardName);
		Debug.Log("Google Play leaderboard " + leaderboardName + ": " + (board != null ? board.score.ToString() : "no score"));
	}

	public void showAchivmentsUI() { Debug.Log("Google Play achievements: " + string.Join(", ", achievements.ToArray())); }
}
