/*
 * Handles the main menu: it routes leaderboard, achievements, Facebook and purchase actions to
 * persistent singletons and maps the back key to the topmost visible panel.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{  
	#region wnd.flyshop

	public MenuButton back_button;
	
	#endregion






	// Use this for initialization
	void Start () 
	{
		Application.targetFrameRate = 60;
		
		back_button.renderer.enabled = false;
		back_button.collider.enabled = false;
		
		noshop_button.renderer.enabled = false;
		noshop_button.collider.enabled = false;
	}
	
	
	public MenuButton noshop_button;
	
	public MenuButton noshop_close;
	public MenuButton info_close;

	public GameObject info_detect;
	public GameObject shop_detect;
	
	public GameObject exit_detect;
	
	public void ShowNoShop()
	{
	    Debug.Log("Show noshop!");
	    noshop_button.Push();
	}
	  
	  
	  
	  public void Quit()
	  {
	     Application.Quit();
	  }
	  
	  public void FacebookLike()
	  {
	       FacebookMgr.instance.FacebookLike();
	  }
	  
	  public void ShowAchivments()
	  {
	      GameCenter.instance.ShowAchivments();
	  }
	  
	  
	  public void ShowLeaderBoard()
	  {
	      GameCenter.instance.ShowLeaderBoard();
	  }
	  
	  
	  public void StartBuy()
	  {
	      // When ads are already removed, the no-shop button is pressed instead of starting
	      // another purchase.
	      if (Shopping.instance.isAdremoved())
	      {
	          ShowNoShop();
	      }
	      else
	      Shopping.instance.StartBuy();
	  }
	  
	// Update is called once per frame
	void Update () 
	{
		if (Control.back_press)
		{
			Debug.Log("ESC pushed");
			// Panels are checked in the order info, shop, exit. With the exit panel visible the
			// back key quits the app; on the plain menu it presses the back button that Start hid.
			if (info_detect.renderer.isVisible)
			{
			    	info_close.PushLite();
			}
			else
			if (shop_detect.renderer.isVisible)
			   noshop_close.PushLite();
			else
			if (exit_detect.renderer.isVisible)
				Quit();
			else
			   back_button.PushLite();
		}
	}   
} 
