/*
 * Drifts each child cloud along z at a speed raised by distance_factor. The boost is largest when
 * a cloud's x is near the camera's. For example, equal x gives speed*(1+distance_factor). Clouds
 * more than virtualwide ahead of or behind the camera in z are shifted by 2*virtualwide, so they
 * wrap around it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Clouds : MonoBehaviour
{
	public float speed;
	public float distance_factor;
	public float virtualwide = 200;
	public Transform campos;
	
	List<Transform> clouds;
	
	// Use this for initialization
	void Start () 
	{
		clouds = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			clouds.Add(transform.GetChild(i));
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		for (int i = 0; i < clouds.Count; i++)
		{
			// Nothing moves while the camera reference is missing or inactive.
			if (campos != null && campos.gameObject.activeInHierarchy)
			{
				Vector3 pos = clouds[i].position;
				float dist = ((1000 - (campos.position.x - pos.x)) / 1000) * distance_factor;
				
				
				pos.z += (speed + speed * dist)  * Time.deltaTime;
			
				if (pos.z - campos.position.z < -virtualwide)
				{
					pos.z += virtualwide * 2;
				}
			
				if (pos.z - campos.position.z > virtualwide)
				{
					pos.z -= virtualwide * 2;
				}
				 
				clouds[i].position = pos;
			}
		}
	}
}
