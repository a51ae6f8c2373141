/*
 * Chases the target each LateUpdate. The camera's z moves a quarter of the way toward the target z
 * plus Zoffset. Its y eases toward its start height plus followy_factor times the target's
 * vertical change since the start value.
 */
using UnityEngine;

public class FlappyCam : MonoBehaviour 
{
	public float followy_factor = 0.5f;
	public float followy_speed = 0.5f;
	
	public Transform flappy;
	float stry;
	float flappystry;
	
	public float Zoffset;
	
	// Use this for initialization
	void Start () 
	{
		stry = transform.position.y;
		flappystry = transform.position.y;
	}
	
	void LateUpdate()
	{
		Vector3 pos = transform.position;
		
		pos.z =	(pos.z + (flappy.position.z + Zoffset - pos.z) / 4);
		
		float ofs = stry + ((flappy.transform.position.y - flappystry) * followy_factor);
		
		// Once deltaTime*followy_speed reaches 1, it jumps straight to the target so the easing
		// cannot overshoot.
		if ((Time.deltaTime * followy_speed) < 1f)
			pos.y += (ofs - pos.y) * Time.deltaTime * followy_speed;
		else pos.y += (ofs - pos.y);
		
		transform.position = pos;
	}
}
