/*
 * Static GUI helpers that work in a reference space 1920 units wide. getScale converts that space
 * to real pixels, and CreateZoomMatrix installs the conversion in GUI.matrix. Once it is
 * installed, Rects from getRect, ARect and DrawCenterBg are given in reference units.
 */
using UnityEngine;

public class GUIH : MonoBehaviour 
{
	/// <summary>
	/// Bit flags combined with |. LEFT and TOP are 0, so they are the default.
	/// </summary>
	public static int ALIGN_LEFT = 0;
    public static int ALIGN_RIGHT = 1;
	public static int ALIGN_TOP = 0;
    public static int ALIGN_BOTTOM = 2;
    public static int ALIGN_CENTER_V = 4;
    public static int ALIGN_CENTER_H = 8;
    public static int ALIGN_CENTER = ALIGN_CENTER_V + ALIGN_CENTER_H;

	public static Rect frame;

	void Start()
	{
		frame = new Rect(0,0,0,0);
	}
	
	void Update()
	{
		
	}

	public static float getScale()
    {
    	return (float) Screen.width / 1920;
    }
	
	
	public static Rect getRect(float x, float y, float w, float h)
	{
		return new Rect(x,y,w,h);
	}
	
	public static Rect getRectR(float x, float y, float w, float h)
	{
		float scale = getScale();
		return new Rect(x * scale, y * scale, w * scale, h * scale);
	}
	
	public static Rect ARect(float x, float y, float w, float h, int align)
    {
    	// Screen size in reference units. The width is always 1920; the height depends on the
    	// aspect.
    	float f_width = Screen.width / getScale();
    	float f_height = Screen.height / getScale();
    	
    	if ((align & ALIGN_RIGHT) > 0)
    	{
    		// With the right flag, x is measured from the right edge. Example: x=10, w=100 gives
    		// 1810.
    		x = f_width - w - x;
    	}
    	
    	if ((align & ALIGN_BOTTOM) > 0)
    	{
    		y = f_height - h - y;
    	}
    	
    	if ((align & ALIGN_CENTER_H) > 0)
    	{
    		// x becomes an offset from the horizontal centre: 960 - w/2 + x.
    		x = Screen.width / getScale() / 2 - w / 2 + x;
    	}
    	
    	if ((align & ALIGN_CENTER_V) > 0)
    	{
    		y = Screen.height / getScale() / 2 - h / 2 + y;
    	}
    	
    	return new Rect(x,y,w,h);
    }
    
    public static void CreateZoomMatrix(float zoom)
    {
    	float cx = (float)Screen.width / 2;
    	float cy = (float)Screen.height / 2;
    	
    	// The translation keeps the reference centre on the screen centre at any zoom. At zoom 1
    	// it is zero, and only the reference scale remains.
    	GUI.matrix = Matrix4x4.TRS(new Vector3((1 - zoom) * cx,(1 - zoom) * cy), Quaternion.identity, new Vector3(getScale() * zoom, getScale() * zoom, 1));    	
    }
    
    public static void DrawCenterBg(Texture2D tex)
    {
    	// Centres the texture on (960,540) in reference units; 960 is half the 1920 width used by
    	// getScale.
    	frame.xMin = 960 - (tex.width / 2);
		frame.xMax = 960 + (tex.width / 2);
		frame.yMin = 540 - (tex.height / 2);
		frame.yMax = 540 + (tex.height / 2);
		GUI.DrawTexture(GUIH.getRect(frame.xMin, frame.yMin, tex.width, tex.height), tex);

    }
    
    public static Transform FindTransform(Transform parent, string name)
    {
    	if (parent.name == name) return parent;
    	
    	// The returned array also holds parent itself; the first name match in its order is
    	// returned.
    	Transform[] tarr = parent.GetComponentsInChildren<Transform>();
    	foreach (Transform t in tarr)
    	{
    		if (t.name == name) return t;
    	}
    	
    	return null;	
    }
}
