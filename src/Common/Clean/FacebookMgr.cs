/*
 * Keeps one Facebook helper alive across scenes. A score share records the score and starts a
 * login if needed. Update later posts it once the login holds and a short timer has run out.
 */
using UnityEngine;

public class FacebookMgr : MonoBehaviour
{
	public static FacebookMgr instance;
	
	/// <summary>
	/// -1 means no share is pending.
	/// </summary>
	int score = -1;
	float logintimer;
	
	void Awake()
	{
		// A second copy destroys itself, so only the first one initialises SPFacebook.
		if (instance != null)
		{
			DestroyObject(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		Singletone<SPFacebook>.instance.Init();
		
		instance = this;
	}

	public void Login()
	{
		if (!Singletone<SPFacebook>.instance.IsLoggedIn)
		{
			Debug.Log("FB login only");
			Singletone<SPFacebook>.instance.Login("publish_actions");
			// Set only when a login starts. If already logged in, the old timer value is used,
			// which is 0 at first, so the post goes out on the next frame.
			logintimer = 1f;
		}
	}
	
	public void FacebookLike()
	{
		Application.OpenURL("http://www.facebook.com/examplegamepage");
	}
	
	void LogCallback (FBResult response)
	{
       Debug.Log(response.Text);
	}
	
	public void FacebookShareScore()
	{
		Login();
		score = Game.score;
	}
	
	void Update()
	{
		if (score >= 0)
		{
			if (Singletone<SPFacebook>.instance.IsLoggedIn)
			{
				logintimer -= Time.deltaTime;
				if (logintimer < 0f)
				{
					Singletone<SPFacebook>.instance.Post(
							string.Empty, 
							"http://www.facebook.com/examplegamepage",
							"Smash Hit Bird",
							"I broke every palm into bits and pieces. Break my record!",
							"My new score: "+score,
							"http://media.example/SHB.jpg",
							string.Empty,
							string.Empty,
							string.Empty);
					// Clears the pending share so it is posted only once.
					score = -1;
				}
			}
		}
	}
}
