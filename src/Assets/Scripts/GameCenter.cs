/*
 * Keeps one persistent instance in front of GooglePlayCenter. Score reads, score submits and
 * achievements do nothing while the stop_gamecenter preference is positive. Opening the
 * leaderboard or the achievements clears that preference first, so an explicit request turns the
 * service back on.
 */
using UnityEngine;

public class GameCenter : MonoBehaviour {

	
	public static GameCenter instance;
	
	void Awake()
	{
		if (instance != null)
		{
			DestroyObject(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		instance = this;
	}
	
	public void ShowLeaderBoard()
	{
		PlayerPrefsM.stop_gamecenter = 0;
		PlayerPrefs.SetInt("stop_gamecenter", 0);
		PlayerPrefs.Save();
		GooglePlayCenter.instance.ShowLeaderBoard();
	}
    
    public int GetMyScore()
	{
		// A 0 here lets Game fall back to the locally stored best.
		if (PlayerPrefsM.stop_gamecenter > 0) return 0;
		return GooglePlayCenter.instance.GetMyScore();
	}
	
	public void ShowAchivments()
	{
		PlayerPrefsM.stop_gamecenter = 0;
		PlayerPrefs.SetInt("stop_gamecenter", 0);
		PlayerPrefs.Save();
		GooglePlayCenter.instance.ShowAchivments();
	}	
	
	public void SetMyScore(int score)
	{
		if (PlayerPrefsM.stop_gamecenter > 0) return;
		GooglePlayCenter.instance.SetMyScore(score);
	}
	
	public void AddAchivment(string id)
	{
		
		if (PlayerPrefsM.stop_gamecenter > 0) return;
		GooglePlayCenter.instance.AddAchivment(id);
	}
}
