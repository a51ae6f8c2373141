/*
 * Keeps one instance across scene loads that starts the Google payment manager and, once it
 * reports ready, copies ownership of the "removead" product into PlayerPrefs, the PlayerPrefsM
 * mirror and ShowAdmob.showad. The setup flag makes that copy happen once, and only on the
 * surviving instance.
 */
using UnityEngine;

public class Shopping : MonoBehaviour {
    public static Shopping instance;
    private bool setup = false;

	// Use this for initialization
	void Awake () 
    {
        if (Shopping.instance != null)
        {
            // A duplicate destroys itself and leaves setup false, so its Update never writes the
            // preference.
            Object.DestroyObject (this.gameObject);
        } 
        else 
        {
            Object.DontDestroyOnLoad (this.gameObject);
            Shopping.instance = this;
            setup = true;
        }
	}
	
	void Start () 
    {
        Init ();
	}

	public void Init() 
    {
        GooglePaymentManager.init();
	}
	
	public bool isInited() 
    {
		return GooglePaymentManager.isInited;
	}
	

	public void StartBuy() 
    {
        // Purchasing is only attempted after the payment manager has finished initialising.
        if(isInited())
        {
			GooglePaymentManager.purchase("removead");
		} 
        else 
        {
			AndroidMessage.Create("Error", "Payment Manager error!");
		}
    }
    
	// Update is called once per frame
	void Update () 
    {
        if (isInited () && setup)
        {
            // Sync runs before the write, so removead is re-read on its own right after the new
            // value is saved.
            PlayerPrefsM.Sync();
            setup = false;
            PlayerPrefs.SetInt("removead", isAdremoved() ? 1 : 0);
            PlayerPrefs.Save();
            PlayerPrefsM.removead = PlayerPrefs.GetInt("removead");
            ShowAdmob.showad = !isAdremoved();
        }
	}

    public bool isAdremoved()
    {
        return Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("removead");
    }
}
