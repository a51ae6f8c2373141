/*
 * Wraps the Google Play plugin singletons in one persistent instance. Awake subscribes to
 * connection and manager events and starts the connection, and Update makes a delayed connect
 * attempt. The handlers then chain from connection to player load to loading leaderboards and
 * achievements. A failed sign-in or player load sets the stop_gamecenter preference, which freezes
 * the retry timer here and mutes GameCenter's calls. Scores are read from and submitted to one
 * named leaderboard.
 */
using UnityEngine;
public class GooglePlayCenter: MonoBehaviour
{
	private const string LEADERBOARD_NAME          = "leaderboard_default";
	private const string LEADERBOARD_ID            = "YOUR_LEADERBOARD_ID";
	
	
	public const string ACH_5_PTS_AWARD            = "achievement_5_pts_award";
	public const string ACH_10_PTS_AWARD           = "achievement_10_pts_award";
	public const string ACH_25_PTS_AWARD           = "achievement_25_pts_award";
	public const string ACH_50_PTS_AWARD           = "achievement_50_pts_award";
	public const string ACH_100_PTS_AWARD          = "achievement_100_pts_award";
	public const string ACH_200_PTS_AWARD          = "achievement_200_pts_award";
	 

	public static GooglePlayCenter instance;
	public static string playerLabel;

	/// <summary>
	/// Set on a duplicate that destroyed itself in Awake, so its OnDestroy skips unsubscribing,
	/// since that copy never subscribed.
	/// </summary>
	private bool selfdie = false;
	
	public int hiScore = 0;
	
	/// <summary>
	/// Counts seconds spent unconnected. After an attempt it is set to -100.5, so the next attempt
	/// waits about 101 seconds. The Show methods reset it to 0, so half a second later a new
	/// attempt is made.
	/// </summary>
	private float timer = 0;
	
	void Awake()
	{
		if (instance != null)
		{
			selfdie = true;
			DestroyObject(gameObject);
			return;
		}		
		
		DontDestroyOnLoad(gameObject);
		instance = this;
		

		Singletone<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
		Singletone<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
		Singletone<GooglePlayConnection>.instance.addEventListener("player_sign_in_failed", OnSignInFailed);
		
		
		
		Singletone<GooglePlayManager>.instance.addEventListener("achievement_updated", OnAchivmentUpdated);
		Singletone<GooglePlayManager>.instance.addEventListener("player_loaded", OnPlayerInfoLoaded);
		Singletone<GooglePlayManager>.instance.addEventListener("score_submited", OnScoreSubmited);
		
		
		Singletone<GooglePlayConnection>.instance.start(5);
	}	
	
	
	void Update()
	{
		if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
		{
			// While stop_gamecenter is set the timer stays frozen, so no connect happens until a
			// Show call through GameCenter clears the preference.
			if (PlayerPrefsM.stop_gamecenter == 0) timer += Time.deltaTime;
			
		
		    if (timer > 0.5f)
		    {
		    	Singletone<GooglePlayConnection>.instance.connect();
		    	
		    	// State is checked again right after connect: if already connected the player is
		    	// loaded directly, otherwise leaderboards and achievements are requested anyway.
		    	if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		    	{
		    		OnPlayerConnected();
		    	}
		    	else
		    	{
		    	   LoadLeaderBoardsAndAchivments();
		    	}
		    	
		    	timer = -100.5f;
		    	 
		    }
		}
	}

	public void LoadLeaderBoardsAndAchivments()
	{
		// Both load listeners remove themselves in their own handlers, so each subscription lasts
		// for one load result.
		Singletone<GooglePlayManager>.instance.addEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
		Singletone<GooglePlayManager>.instance.loadLeaderBoards();
		
		Singletone<GooglePlayManager>.instance.addEventListener("achievements_loaded", OnAchivmentsLoaded);
		Singletone<GooglePlayManager>.instance.loadAchivments(); 
	}
	
	public int GetMyScore()
	{
		// Returns 0 while the board is not loaded yet; GameCenter passes that on and Game treats
		// it as no remote score.
		if (Singletone<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_NAME) != null)
		   return Singletone<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_NAME).GetScore(GPCollectionType.COLLECTION_PUBLIC, GPBoardTimeSpan.TIME_SPAN_ALL_TIME);
		else
		   return 0;
	}
	
	public void SetMyScore(int score)
	{
		Singletone<GooglePlayManager>.instance.submitScore(LEADERBOARD_NAME, score);
		// hiScore keeps the last submitted value, even one lower than an earlier submit.
		hiScore = score;
	}
	
	public void ShowLeaderBoard()
	{
		timer = 0;
		Singletone<GooglePlayManager>.instance.showLeaderBoard(LEADERBOARD_NAME);
	}
	
	public void ShowAchivments()
	{
		timer = 0;
		Singletone<GooglePlayManager>.instance.showAchivmentsUI();
	}
	
	public void AddAchivment(string id)
	{
        Debug.Log("Set Achivement: " + id);
        
        Singletone<GooglePlayManager>.instance.reportAchievement(id);
	}
	
	private void OnAchivmentsLoaded(CEvent e)
	{
	
		 Singletone<GooglePlayManager>.instance.removeEventListener("achievements_loaded", OnAchivmentsLoaded);
			
		 GooglePlayResult result =  e.data as GooglePlayResult;
			
	     if(result.isSuccess)
	     {
	    	 for(int i = 0; i < Singletone<GooglePlayManager>.instance.achievements.Count; i++) 
             { 
		     }

	      } 
		else
		{
		}
	}
	
	private void OnAchivmentUpdated(CEvent e)
	{
	}
	
	private void OnLeaderBoardsLoaded(CEvent e)
	{
	    	Singletone<GooglePlayManager>.instance.removeEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
	}
	
	private void OnScoreSubmited(CEvent e)
	{
	}
	
	
	private void OnPlayerInfoLoaded(CEvent e)
	{
		GooglePlayResult result =  e.data as GooglePlayResult;
			
	    if(result.isSuccess)
	    {
	        playerLabel = Singletone<GooglePlayManager>.instance.player.name;
	        LoadLeaderBoardsAndAchivments();

	    } 
		else
		{
			// A failed player load turns the service off persistently, the same as a failed
			// sign-in, and playerLabel then carries the error text.
			PlayerPrefsM.stop_gamecenter = 1;
			PlayerPrefs.SetInt("stop_gamecenter", 1);
			PlayerPrefs.Save();
			playerLabel = "error: " + result.message;
		}
	}
	
	
	private void OnSignInFailed()
	{
		PlayerPrefsM.stop_gamecenter = 1;
		PlayerPrefs.SetInt("stop_gamecenter", 1);
		PlayerPrefs.Save();
		
		
	}
	
	
	private void OnPlayerDisconnected()
	{
		playerLabel = "Player disconnected";
	}
	
	
	private void OnPlayerConnected()
	{
		Singletone<GooglePlayManager>.instance.loadPlayer();
	}
	
	/// <summary>
	/// Skips any plugin singleton already reported destroyed, so unsubscribing never touches it.
	/// </summary>
	private void OnDestroy()
	{
		if (selfdie)  return;
		
		if (!Singletone<GooglePlayConnection>.IsDestroyed) 
		{	
			Singletone<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
			Singletone<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
		}
		
		if (!Singletone<GooglePlayManager>.IsDestroyed) 
		{
			Singletone<GooglePlayManager>.instance.removeEventListener("achievement_updated", OnAchivmentUpdated);
			Singletone<GooglePlayManager>.instance.removeEventListener("player_loaded", OnPlayerInfoLoaded);
			Singletone<GooglePlayManager>.instance.removeEventListener("score_submited", OnScoreSubmited);
		}
		
		
		
	}
}
