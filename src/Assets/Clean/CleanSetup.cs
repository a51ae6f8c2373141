using UnityEngine;

public class CleanSetup : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
		// -1 means the key was never written, so first launch turns music and sound on.
		if (PlayerPrefs.GetInt("music", -1) == -1)
		{
			PlayerPrefs.SetInt("music", 1);
			PlayerPrefs.SetInt("sound", 1);
			PlayerPrefs.Save();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
