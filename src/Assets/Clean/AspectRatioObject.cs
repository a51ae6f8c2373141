/*
 * Moves an object, or its children, to suit the screen shape: Start picks the nearest of three
 * aspect ratios (4:3, 16:10, 16:9) and records the default world and local position plus each
 * child's local position. Each Update then uses one of three modes. It can scale the stored child
 * positions, add the chosen vector to the default position as an offset, or scale the default
 * position. A new value is written only when it differs from the current one.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Solitaire/AspectR Object")]
public class AspectRatioObject : MonoBehaviour
{
	/// <summary>
	/// Indexes that choose which of the three pos_scale vectors Update applies.
	/// </summary>
	public const int AR_43 = 0;
    public const int AR_1610 = 1;
    public const int AR_169 = 2;	

    /// <summary>
    /// Per-axis scale factors, except in native-offset mode, where the chosen vector is added to
    /// the default position instead.
    /// </summary>
    public Vector3 pos_scale_4_3 = Vector3.one;
	public Vector3 pos_scale_16_10 = Vector3.one;
	public Vector3 pos_scale_16_9 = Vector3.one;
	public bool use_native_offset;
	public bool scale_offset_the_childs;
	public bool transform_local;
	
	/// <summary>
	/// Captured once in Start; every mode works from these rather than the current position, so
	/// results do not build up from frame to frame.
	/// </summary>
	Vector3 defpos;
	Vector3 defpos_loc;
	int ar;
	List<Vector3> childpos;
	bool scale_offset_the_childs_old;
	
	
	//--------------------------------------------------------------------------
	public static int CalculateAspect()
	{
		// Comparisons below are strict, so on a tie no branch fires and the result stays 0 (4:3).
		int ar = 0;
		
		float ar43 = 4f/3f;
		float ar1610 = 1.6f;
		float ar169 = 16f/9f;
    	// Example: 1920x1080 gives 1.778, so fc is 0 and 16:9 is chosen.
    	float screenRatio = (float) Screen.width / Screen.height;
	
		float fa = Mathf.Abs(ar43 - screenRatio);
		float fb = Mathf.Abs(ar1610 - screenRatio);
		float fc = Mathf.Abs(ar169 - screenRatio);
	
		if (fa < fc && fa < fb) ar = AR_43;
		if (fb < fc && fb < fa) ar = AR_1610;
		if (fc < fa && fc < fb) ar = AR_169;
		
		return ar;
	}
	
	
	//--------------------------------------------------------------------------
	void Start()
	{
		ar = CalculateAspect();

		// Must be read before Update moves the object.
		defpos = transform.position;
		defpos_loc = transform.localPosition;
		
		scale_offset_the_childs_old = scale_offset_the_childs;
		
		// childpos
		LoadChilds();
	}
	
	void LoadChilds()
	{
		childpos = new List<Vector3>();
		
		// Children are recorded by index, in their order at Start.
		for (int i = 0; i < transform.childCount; i++)
		{
			childpos.Add(transform.GetChild(i).localPosition);
		}
	}
	
	//--------------------------------------------------------------------------
	void Update()
	{
	
		if (scale_offset_the_childs)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				// Indexed by child position, so the children must keep the count and order they
				// had at Start.
				Vector3 newpos = childpos[i];
				
				switch (ar)
				{
				case AR_43:
					newpos.Scale(pos_scale_4_3);
					break;
				case AR_1610:
					newpos.Scale(pos_scale_16_10);
					break;
				case AR_169:
					newpos.Scale(pos_scale_16_9);
					break;
				}
				
				Vector3 pos = transform.GetChild(i).localPosition;
				// Skips the assignment when nothing changed.
				if (pos.x != newpos.x || pos.y != newpos.y || pos.z != newpos.z)
					transform.GetChild(i).localPosition = newpos;			
			}		
			
		}
		else if (use_native_offset)
		{
			// With a zero local base, the offset becomes the absolute local position. defpos_loc
			// then stays zero for the rest of the object's life.
			if (transform_local)
				defpos_loc = Vector3.zero;
		
			Vector3 offs = Vector3.zero;
			switch (ar)
			{
				case AR_43:
					offs = pos_scale_4_3;
					break;
				case AR_1610:
					offs = pos_scale_16_10;
					break;
				case AR_169:
					offs = pos_scale_16_9;
					break;
			}
					
		
			if (transform_local)
			{					
				Vector3 pos = transform.localPosition;			
				offs += defpos_loc;
				if (pos.x != offs.x || pos.y != offs.y || pos.z != offs.z)
					transform.localPosition = offs;
			}
			else
			{
				Vector3 pos = transform.position;			
				offs += defpos;
				if (pos.x != offs.x || pos.y != offs.y || pos.z != offs.z)
					transform.position = offs;

			}
		}
		else
		{
			// Example: local default (2,1,0) with a 16:9 scale of (1.2,1,1) gives (2.4,1,0).
			Vector3 res;
			if (transform_local) res = defpos_loc;
			else res = defpos;
		
			switch (ar)
			{
				case AR_43:
					res.Scale(pos_scale_4_3);
					break;
				case AR_1610:
					res.Scale(pos_scale_16_10);
					break;
				case AR_169:
					res.Scale(pos_scale_16_9);
					break;
			}
				
			
			if (transform_local)
			{					
				Vector3 pos = transform.localPosition;			
				if (pos.x != res.x || pos.y != res.y || pos.z != res.z)
					transform.localPosition = res;
			}
			else
			{
				Vector3 pos = transform.position;			
				if (pos.x != res.x || pos.y != res.y || pos.z != res.z)
					transform.position = res;
			}
		}

	}
}
