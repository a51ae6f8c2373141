using UnityEngine;

public class QuitScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Quits the app on back press in any scene holding this script.
	    if (Control.back_press == true)
        {
            Application.Quit();
        }
	}
}
