/*
 * Plays the music clip at a volume taken from the integer "music" preference and then follows the
 * PlayerPrefsM mirror: it plays while music is above zero and stops at zero. PauseMusic pauses and
 * suspends that check; ContinueMusic only clears the flag, and Update then calls Play if music is
 * on and nothing is playing.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioClip music;
    bool pause;

    // Use this for initialization
    void Start()
    {
        if (audio != null)
        {
            // The integer preference is used directly as volume, so 1 is full and 0 silent.
            audio.volume = PlayerPrefs.GetInt("music");
            PlayerPrefsM.music = PlayerPrefs.GetInt("music");
            audio.clip = music;
            audio.Play();
        }
    }

    public void PauseMusic()
    {
        pause = true;
        audio.Pause();
    }

    public void ContinueMusic()
    {
        pause = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!pause)
        {
            if (PlayerPrefsM.music > 0)
            {
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
            }
            else if (PlayerPrefsM.music == 0)
            {
                if (audio.isPlaying)
                {
                    audio.Stop();
                }
            }
        }
    }
}
