/*
 * Drives a fade overlay through static fields shared with Loading_guirender. After a scene
 * appears, timer runs from 1, fully covered, down to 0 at 6.4 per second, which takes about 0.16
 * seconds. A load request sets state 1, which drives timer back up to 1 and then loads
 * target_scene. Before loading, the current scene name is stored as prev_scene unless it is a
 * game_screen scene or is already stored.
 */
using UnityEngine;

public class Loading : MonoBehaviour { 
    public Texture2D iimage;
    public static Texture2D image;
	 
	
	public static int state = 0;
	 public static float timer = 0;
	 
	 public static bool fading = false;
	
	  public static string target_scene;
	  
	  
	  public GameObject gui_renderer;
	  
	  void Awake () 
	  {
	       image = iimage;
	       
	       timer = 1;
	       state = 0;
	       fading = true;
	       target_scene = null;
	  }
	  
	  
	  void Update ()
      {  
		    
			float ts = 6.4f;
			switch(state) {
				case 0: {
				   timer -= Time.deltaTime * ts;
				   fading = true;
				   break;
				}
				case 1: {
				   timer += Time.deltaTime * ts;
				   fading = true;
				   if (timer > 1.0f)
				   {
				   
				       if ( Application.loadedLevelName != PlayerPrefs.GetString("prev_scene", "")
				   
				   && ! Application.loadedLevelName.Contains("game_screen") )
				       {
				           PlayerPrefs.SetString ("prev_scene", Application.loadedLevelName);
				           PlayerPrefs.Save();
				       }
				       
				       
				       Application.LoadLevel(target_scene);    
				   }
				   break;
				}
			} 
			
			if (timer < 0)
			{
				timer = 0;
				fading = false; 
			}
				
			if (timer > 1)
			{
				timer = 1;
				fading = false;  
			}
			
			gui_renderer.SetActive(timer > 0);
			
	  }
	
	public static void LoadScene_static(string target)
	{
       // Requests are ignored while one is pending; Awake in the next scene clears target_scene.
       if (target_scene != null) return;
	        
	     target_scene = target;
	        
	        
	     state = 1;	    
	}
	
	
	public void LoadScene(string target)
	{
	        if (target_scene != null) return;
	        
	        target_scene = target;
	        
	        
	        state = 1;	    
	}	
}
