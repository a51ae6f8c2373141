using UnityEngine;

public class Blob : MonoBehaviour
{
	public Transform link;
	public Vector3 offset;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// link must be assigned. The object follows it at a fixed offset every frame.
		Vector3 pos = link.position;
		pos += offset;
		transform.position = pos;
	}
}
