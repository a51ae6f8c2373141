/*
 * Draws Loading.image at opacity Loading.timer over a 1920×1440 GUI scaled by GUIH, above other
 * GUI, and sets the main camera's volume to 1 minus timer so sound fades opposite the overlay.
 */
using UnityEngine;
  
public class Loading_guirender : MonoBehaviour
{

	void OnGUI () 
	{ 
		  if (Loading.timer > 0)
		  {
		      GUI.depth = -1000;
		  GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (GUIH.getScale(), GUIH.getScale(), 1)); 
		  
		  if (Camera.main.audio != null)
		    Camera.main.audio.volume = 1.0f- Loading.timer;
		  
		      if ( Loading.timer > 0 )
				{
					    GUI.color = new Color (1.0f,1.0f,1.0f, Loading.timer);
					    GUI.DrawTexture (GUIH.ARect (-1, -1, 1920 +1, 1440+1, GUIH.ALIGN_CENTER), Loading.image);
				} 
		
		  }
	}	
}
