/*
 * Static mirror of five integer PlayerPrefs keys that other scripts read without touching
 * PlayerPrefs. Sync reloads all five; writes to PlayerPrefs are not seen here until Sync runs or a
 * field is assigned.
 */
using UnityEngine;

public class PlayerPrefsM : MonoBehaviour
{

    public static int sound;
    public static int music;
    public static int score;
    public static int removead;
    public static int stop_gamecenter;

    public static int getInt(string prefs)
    {
        if (prefs == "sound")
        {
            return sound;
        }
        if (prefs == "music")
        {
            return music;
        }
        if (prefs == "score")
        {
            return score;
        }
        if (prefs == "removead")
        {
            return removead;
        }
        if (prefs == "stop_gamecenter")
        {
            return stop_gamecenter;
        }        
        // Any other key, including null, logs an error and reads as 0.
        Debug.LogError("invalid preference request: " + prefs);
        return 0;
    }

    public static void Sync()
    {
        sound = PlayerPrefs.GetInt("sound");
        music = PlayerPrefs.GetInt("music");
        score = PlayerPrefs.GetInt("score");
        removead = PlayerPrefs.GetInt("removead");
        stop_gamecenter = PlayerPrefs.GetInt("stop_gamecenter");
    }

}
