/*
 * While the bird is in its Intro state, the board follows the bird along z and presses tapinbtn
 * once. When the state leaves Intro, it presses tapoutbtn once.
 */
using UnityEngine;

public class TapBoard : MonoBehaviour {
    public Flappy flappy;
    public float Zoffset;
    bool waitforstart=false;
    public MenuButton tapoutbtn;
    public MenuButton tapinbtn;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if (flappy.state == Flappy.BIRD.Intro)
        {
            if (waitforstart == false && tapinbtn != null)
            {
                tapinbtn.Push();
            }
            Vector3 p = transform.position;
            // Eases a quarter of the gap each frame: at 8 units from the bird's z plus Zoffset it
            // moves 2, then 1.5.
            p.z += ((flappy.transform.position.z + Zoffset) - p.z) / 4f;
            transform.position = p;
            waitforstart = true;
        }
        else
        {
            // waitforstart records that Intro was seen, so the out button fires only on leaving
            // it.
            if (waitforstart == true)
            {
                tapoutbtn.Push();
                waitforstart = false;
            }
        }
	}
}
