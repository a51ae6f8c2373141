/*
 * Counts down a lifetime, then spawns every explosion prefab at the object's pose and destroys the
 * object.
 */
using UnityEngine;

[AddComponentMenu("Solitaire/TimeBomb")]
public class TimeBomb : MonoBehaviour {
    public float time;
    public float timeRandomRange;
    public GameObject[] explosions;
    float timer;

	void Start () {
        timer = time;
        if (timeRandomRange > 0)
        {
            // With time 2 and range 0.5, the fuse lasts between 1.5 and 2.5 seconds.
            timer += Random.Range(-timeRandomRange, timeRandomRange);
        }
	}
	
	void Update () {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            if (explosions != null)
            {
                for (int i = 0; i < explosions.Length; i++)
                {
                    Instantiate(explosions[i], transform.position, transform.rotation);
                }
            }
            Destroy(gameObject);
        }
	}
}
