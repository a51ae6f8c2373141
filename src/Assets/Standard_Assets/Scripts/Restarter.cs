/*
 * Records the object's starting pose, and on every frame while the static RESTART flag is set
 * either destroys the object, if marked for that, or snaps it back to that pose.
 */
using UnityEngine;

public class Restarter : MonoBehaviour {
    Vector3 pos;
    Quaternion rot;
    public bool destroy_if_restart = false;
    [HideInInspector]
    public static bool RESTART = false;
	// Use this for initialization
	void Start () {
        pos = transform.position;
        rot = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
        if (RESTART)
        {
            if (destroy_if_restart)
            {
                Destroy(gameObject);
                destroy_if_restart = false;
            }
            else
            {
                transform.position = pos;
                transform.rotation = rot;
            }
        }
	
	}
}
