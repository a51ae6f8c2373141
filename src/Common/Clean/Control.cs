/*
 * Polls the mouse and single-finger touch each Update into static fields that other scripts read.
 * Flappy, for example, reads touch_press in LateUpdate, after this has run for the frame. Press
 * and release are turned into one-frame flags by comparing with the previous frame. Touched
 * objects are found by raycasting the GUI camera first and then the render camera. On release, the
 * path's bounding box decides the swipe direction.
 */
using UnityEngine;

public class Control : MonoBehaviour
{
	/// <summary>
	/// A swipe result stays set until the next release or the next frame without input.
	/// </summary>
	public enum SWIPES
	{
		NOTHING,
		LEFT_2_RIGHT,
		RIGHT_2_LEFT,
		UP_2_DOWN,
		DOWN_2_UP,
	}
	
	// inspector fields

	public Camera iGUICam; 
	/// <summary>
	/// When set, raycasts hit only GUI-layer colliders and the render camera is skipped.
	/// </summary>
	public bool iDontUseRendercam; 
	public static int gui_layer;
	
	// static fields

		
	[HideInInspector]
	public static Camera GUICam;
	[HideInInspector]
	public static Camera RenderCam;
	[HideInInspector]
	public static bool DontUseRendercam;
		
	[HideInInspector]
	public static GameObject touching;
	[HideInInspector]
	public static Vector3 touching_pos;
		
	[HideInInspector]
	public static Vector2 touch;
	[HideInInspector]
	public static Vector2 touchABS;
		
	[HideInInspector]
	public static bool touch_on;
	[HideInInspector]
	public static bool touch_press;
	[HideInInspector]
	public static bool touch_rel;
		
	[HideInInspector]
	public static bool back_press;
		
	[HideInInspector]
	public static SWIPES swipe;
	static Vector2 swipe_str;
	static Vector2 swipe_end;
	
	static Vector2 swipe_min;
	static Vector2 swipe_max;
		
		
	//system
	
	[HideInInspector]
	public float speed = 1.0f;
		
	//parameters

	[HideInInspector]
	public float MINSCALE = 1.0f;
	[HideInInspector]
	public float MAXSCALE = 5.0f;

	[HideInInspector]
	public float minPinchSpeed = 5.0f;
	[HideInInspector]
	public float varianceInDistances = 5.0f;
		
	// Use this for initialization
	void Start()
	{
		swipe = SWIPES.NOTHING;
		
		touch_on = false;
		touch_press = false;
		touch_rel = false;
		
		// Puts the point far off screen before any input arrives.
		touch = new Vector2(-1000,-1000);
		touchABS = new Vector2(-1000,-1000);
		
		// The render camera is the Camera on this same object.
		RenderCam = (Camera)gameObject.GetComponent("Camera");
		GUICam = iGUICam;
		DontUseRendercam = iDontUseRendercam;
		
		gui_layer = LayerMask.NameToLayer("GUI");
		Debug.Log("GUI LAYER ID: " + gui_layer);
	}
	
	/// <summary>
	/// Casts from touch, in screen pixels with the origin at the bottom left, out to 10000 units.
	/// It returns the hit object and point, or null and zero.
	/// </summary>
	public static GameObject RayCastCam(Camera cam, out Vector3 contact)
	{
		Vector3 mp = new Vector3(touch.x, touch.y, 0.0f);
		Ray ray = cam.ScreenPointToRay(mp);
		RaycastHit hit;
		bool hits = false;
		
		if (DontUseRendercam) hits = (Physics.Raycast(ray, out hit, 10000.0f, 1 << gui_layer));
		else hits = (Physics.Raycast(ray, out hit, 10000.0f));
		
		if (hits) 
		{
			contact = hit.point;
			return hit.collider.gameObject;
		}	
	
		contact = Vector3.zero;
		return null;
	
	}
	
	//************************************************************ I N P U T
	void mouseUpdate()
	{
		if (Input.GetMouseButton(0))
		{
			touch_on = true;
				
			touch.x = Input.mousePosition.x;
			touch.y = Input.mousePosition.y;
				
			touchABS.x = Input.mousePosition.x;
			// touchABS flips y so that 0 is at the top of the screen.
			touchABS.y = Screen.height - Input.mousePosition.y; 
		}
	}
		
		
	void touchUpdate()
	{
		// Only exactly one finger counts here. The mouse check can still set touch_on.
		if (Input.touchCount == 1)
		{
			touch_on = true;
				
			touch.x = Input.GetTouch(0).position.x;
			touch.y = Input.GetTouch(0).position.y;
				
			touchABS.x = Input.GetTouch(0).position.x;
			touchABS.y = Screen.height - Input.GetTouch(0).position.y; 
		}
	}
		
	//--------------------------------------------------------------------------
		
	void touchZoom()
	{
		
	}
		
	// Update is called once per frame
	void Update()
	{
		// Saves last frame's state before clearing, so press and release are each true for a
		// single frame.
		bool touch_local_on = touch_on;
			
		touch_on = false;
		touch_rel = false;
		touch_press = false;
		
		if (Input.GetKeyDown(KeyCode.Escape)) back_press = true;
		else back_press = false;
		
		mouseUpdate();
		touchUpdate();
		
		if (touch_local_on != touch_on)
		{
			if (touch_on)
			{
				touch_press = true;
				swipe_str = touch;
				
				swipe_min = touch;
				swipe_max = touch;
			}
			else
			{
				touch_rel = true;
				// On release nothing was polled this frame, so touch still holds the last
				// position.
				swipe_end = touch;
			}
		}
			
		touching = null;
		
		if (touch_on || touch_rel || touch_press)
		{
			// The GUI camera goes first, so GUI objects win over scene objects.
			if (GUICam != null) touching = RayCastCam(GUICam, out touching_pos);
			if (touching == null && !DontUseRendercam) touching = RayCastCam(RenderCam, out touching_pos);
			
			// swipe
			
			if (touch.x > swipe_max.x) swipe_max.x = touch.x;
			if (touch.y > swipe_max.y) swipe_max.y = touch.y;
			
			// Widens the min/max box around the whole touch path.
			if (touch.x < swipe_min.x) swipe_min.x = touch.x;
			if (touch.y < swipe_min.y) swipe_min.y = touch.y;
			
			if (touch_rel)
			{
				// All four offsets are percentages of screen width.
				float ofs1 = (Mathf.Abs(swipe_max.x - swipe_end.x) / Screen.width * 100);
				float ofs2 = (Mathf.Abs(swipe_min.x - swipe_end.x) / Screen.width * 100);
				
				float ofs3 = (Mathf.Abs(swipe_max.y - swipe_end.y) / Screen.width * 100);
				float ofs4 = (Mathf.Abs(swipe_min.y - swipe_end.y) / Screen.width * 100);
				
				
				if (ofs1 < 5 || ofs2 < 5 || ofs3 < 5 || ofs4 > 5)
				{
					float or1 = swipe_max.x - swipe_min.x;
					float or2 = swipe_max.y - swipe_min.y;
						
					// Extents as percentages of width and height. Example at 1920x1080: a 600x100
					// path gives 31.25 and 9.26, so it is horizontal, and start.x < end.x gives
					// LEFT_2_RIGHT.
					or1 = (or1 / Screen.width * 100);
					or2 = (or2 / Screen.height * 100);
						
					if (or1 > 20 && or2 < 20)
					{
						if (swipe_str.x < swipe_end.x)
							swipe = SWIPES.LEFT_2_RIGHT;
						else	
							swipe = SWIPES.RIGHT_2_LEFT;
					}
					else if (or2 > 20 && or1 < 20)
					{
						// Screen y grows upward, so a start above the end is a downward swipe.
						if (swipe_str.y > swipe_end.y)
							swipe = SWIPES.UP_2_DOWN;
						else	
							swipe = SWIPES.DOWN_2_UP;
					}
					else swipe = SWIPES.NOTHING;
				}
				
			}
		
			
		}
		else 
		{
			// A frame with no input clears the swipe and the contact.
			swipe = SWIPES.NOTHING;
			touching = null;
			touching_pos = Vector3.zero;
		}
	
	}	
	
}
