using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	private int fpscnt;
	private float timer;
	int fps;
	// Use this for initialization
	void Start () 
	{
		fpscnt = 0;
		timer = 0.0f;
		fps = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;
		fpscnt++;
	
		// Subtracting 1 keeps the leftover time, so each count spans about one second.
		if (timer > 1)
		{
			timer -= 1.0f;
			fps = fpscnt;
			fpscnt = 0;
		}
	}
	
	void OnGUI()
	{
		GUI.Box(new Rect(10,60,100,25), "FPS: " + fps);
	}
}
