/*
 * Runs the in-game loop: each frame it shows the score, keeps the best score once the bird lies
 * dead, spawns palm trees ahead while the bird flies and leapfrogs two background strips past it.
 * Restart only raises a flag. The next Update acts on that flag and relays it through the static
 * Restarter.RESTART. The back key and an app pause press a menu button chosen by which overlay's
 * detector renderer is visible, checked in a fixed order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Game:MonoBehaviour
{ 
	public string _______Back_button_props_____ = "___"; 


	[HideInInspector]
	public static int score = 0;
	[HideInInspector]
	public static bool pause = false;
 

	#region general
	public Transform background;
	public Transform rear_background;

	public Flappy flapy;

	public float bglen = 12.0f;
	public float rear_bglen = 24.0f;

	public GameObject[] palmprefabs;
	public GameObject[] palmprefabs_easy;

	public float tree_zoffset = 8.0f;


	public float tree_distances = 100.0f;
	public int level_step = 100;

	public Vector3 treepos;
	#endregion general

	#region game_texts
	public Transform ingame_score;
	public Transform high_score;
	public Transform end_score;

	public MenuButton noshop_button;
	
	public GameObject detector_pausemenu;
	public GameObject detector_gameend;
	public GameObject detector_noshop;
	#endregion game_texts




	#region system
	private List<GameObject> trees;

	private float prevtree;

	private float strpos;
	private float rear_strpos;

	private float sav_strpos;
	private float sav_rear_strpos;

	private int level = 0;

	private bool restart = false;
	#endregion system


 
	#region Buttons

	public MenuButton pause_btn;
	public MenuButton pause_goback_btn; 
	public MenuButton close_noshop_btn;
	public MenuButton menu_btn;
	#endregion
	
	
	
	void OnApplicationPause()
	{
		// Same order as the back key in Update, but with any overlay visible nothing is pressed,
		// so only live play gets paused.
		if (detector_noshop.renderer.isVisible) { } else 
		if (detector_gameend.renderer.isVisible) { }
		else if (detector_pausemenu.renderer.isVisible) { }
		else  
		{
		  pause_btn.PushLite();
		} 
	}

	public void Restart () 
	{  
		 restart = true;
		 
		 score = 0;
		 pause = false; 
		 level = 0; 
	}
	 

	/// <summary>
	/// Recurses through every descendant, so a text and the shadow copies nested under it all get
	/// the same string; nodes without a TextMesh are skipped.
	/// </summary>
	public static void SetShadowText( string msg, Transform t)
	{
		TextMesh tm= (TextMesh)t.GetComponent("TextMesh");
		if (tm!=null) tm.text = msg; 
		for (int i=0;i<t.childCount; i++)
			SetShadowText(msg, t.GetChild(i));
	} 

	void CreateTree()
	{
		Vector3 p = treepos;
		p.z = prevtree + this.tree_zoffset;

		GameObject go;
		// Hard prefabs start past level 4: with level_step 100, level 5 gives about a 1% chance,
		// level 54 about 50%, and from level 104 nearly every tree is hard; level counts trees
		// created since Restart.
		if (UnityEngine.Random.Range(0.0f, level_step) < level -4)
		   go = (GameObject)Instantiate(palmprefabs[UnityEngine.Random.Range(0, palmprefabs.Length)], p, Quaternion.identity);
		else
		  go = (GameObject)Instantiate(palmprefabs_easy[UnityEngine.Random.Range(0, palmprefabs_easy.Length)], p, Quaternion.identity);

		PalmTree pt = (PalmTree)go.GetComponent("PalmTree");
		pt.flappy = this.flapy;
		
		level += 1;
	}


	
	
	IEnumerator coCreateTree()
	{
	 
		CreateTree();

		yield return 0;

	}
	

	
	
	// Use this for initialization
	void Start () 
	{ 
		sav_strpos = flapy.transform.position.z;
		sav_rear_strpos = flapy.transform.position.z;
		strpos = flapy.transform.position.z;
		rear_strpos = flapy.transform.position.z;
		Restart();
	}
	 









	public void Pause () 
	{  
		 pause = true; 
	}

	
	public void Continue () 
	{  
		pause = false; 
	}


	void SendScore () 
	{  
		FacebookMgr.instance.FacebookShareScore();
	}

	// Update is called once per frame
	void Update () 
	{ 
	  
		SetShadowText("" + score, ingame_score);
		
		if (flapy.state == Flappy.BIRD.Grounddeath || 
		    flapy.state == Flappy.BIRD.TreeGrounddeath)
		{
		    SendMessage ("PauseMusic");
		    
		    // This block runs every frame while the bird is dead. hscore becomes the largest of
		    // the stored best, the Google Play score and this run's score, and it is saved only
		    // when it beats the stored value.
		    int hscore = PlayerPrefsM.score;
		    
		    
		    
		    if (GameCenter.instance.GetMyScore() > PlayerPrefsM.score)
		        hscore = GameCenter.instance.GetMyScore();
		        
		        
		    if (score > hscore)
		        hscore = score;
		        
		    if (hscore > PlayerPrefsM.score)
		    {
		        PlayerPrefsM.score = hscore;
		        PlayerPrefs.SetInt("score", hscore);
		        PlayerPrefs.Save();
            
		    }
		        
		         
			
			
			SetShadowText("" + score, end_score);
			SetShadowText("" + (PlayerPrefsM.score > 0 ? PlayerPrefsM.score : score), high_score);
		}


		// A local Restart sets Restarter.RESTART here, so this block runs again on the next frame
		// and clears it, leaving the flag up for one frame for other scripts.
		if ( restart || Restarter.RESTART)
		{
            if (Restarter.RESTART)
			    Restarter.RESTART = false;
			 
			if (restart)
			    Restarter.RESTART = true;
			    
			restart = false;
			 
			
		   
		    strpos = sav_strpos;
		    rear_strpos = sav_rear_strpos;
		   
		    SendMessage ("ContinueMusic");
        }
		else
		{
			if (flapy.state == Flappy.BIRD.Fly)
			{
				if (transform.position.z - prevtree > tree_distances)
				 {
					prevtree = transform.position.z;
					CreateTree();
				 }
			}
			else
				prevtree = transform.position.z - 10;

		// This is still inside the else, so nothing scrolls on restart frames. Each strip jumps at
		// most one length per frame, and at the default lengths the rear strip moves half as
		// often.
		if (flapy.transform.position.z - strpos >= bglen)
		{
			strpos += bglen;
			Vector3 p = background.transform.position;
			p.z += bglen;
			background.transform.position = p;

		}

		if (flapy.transform.position.z - rear_strpos >= rear_bglen)
		{
			rear_strpos += rear_bglen;
			Vector3 p = rear_background.transform.position;
			p.z += rear_bglen;
			rear_background.transform.position = p;

		}
		}
	
		if (Control.back_press)
		{
			if (detector_noshop.renderer.isVisible)
			{
			    close_noshop_btn.PushLite();
			}
			else if (detector_gameend.renderer.isVisible)
			{
			    menu_btn.PushLite();
			}
			else
			if (detector_pausemenu.renderer.isVisible)
			{
			    pause_goback_btn.PushLite();
			}
			else
			{
			  pause_btn.PushLite();
			}
		}


		
	}

    public void ShowNoShop()
    {
        Debug.Log("Show noshop!");
        noshop_button.Push();
    }

    public void StartBuy()
    {
        if (Shopping.instance.isAdremoved())
        {
            ShowNoShop();
        }
        else
            Shopping.instance.StartBuy();
    }

} 
