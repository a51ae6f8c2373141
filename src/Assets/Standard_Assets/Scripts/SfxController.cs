/*
 * Plays one clip at a volume taken from the integer "sound" preference. Update re-applies the
 * volume whenever PlayerPrefsM.sound differs from the value last applied.
 */
using UnityEngine;

public class SfxController : MonoBehaviour {
public AudioClip sfx;
public bool autoplay=false;
int prevsndvol;
	// Use this for initialization
	void Start () {
        if (audio != null)
        {
			prevsndvol = PlayerPrefs.GetInt("sound");
            audio.volume = PlayerPrefs.GetInt("sound");
            PlayerPrefsM.sound = prevsndvol;
            audio.clip = sfx;
            audio.Play();
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (audio != null && prevsndvol != PlayerPrefsM.sound)
        {
            // The change is detected on the mirror, but the new value is read from PlayerPrefs.
            prevsndvol = PlayerPrefs.GetInt("sound");
            audio.volume = PlayerPrefs.GetInt("sound");
            PlayerPrefsM.sound = prevsndvol;
        }
	}
}
