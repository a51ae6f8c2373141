/*
 * Keeps one instance across scene loads that owns a single bottom-centred banner and shows or
 * hides it from static flags that other scripts set. showad requests the banner, hide or a stored
 * removead of 1 forces it off, and refreshad asks for one reload. Update acts on showad only when
 * it changes.
 */
using UnityEngine;

public class ShowAdmob : MonoBehaviour {
    private const string MY_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";

    public static bool showad;
    public static bool hide;
    public static bool refreshad = false;
    public static ShowAdmob instance;
    
    bool prev_showad;
    GoogleMobileAdBanner banner1;
    void Awake()
    {
        // Even after scene change instance may be != NULL or duplicate instance!
        if (instance != null)
        {
            Destroy(this.gameObject);
            Debug.Log("ShowAd: destroy duplicated");
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        // Save a static reference to self 
        // (to access object)
        instance = this;
    }
	// Use this for initialization
	void Start () {
        Singletone<AndroidAdMobController>.instance.Init(ShowAdmob.MY_AD_UNIT_ID);
        Singletone<AndroidAdMobController>.instance.SetGender (GoogleGenger.Unknown);
        Debug.Log("ShowAd: Init ad system");
        banner1 = Singletone<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
        Debug.Log("ShowAd: banner1 inited");
        prev_showad = false;
        // Both start false, so nothing is shown until some script sets showad to true.
        showad = false;
        hide = false;
	}
	
	void Update () {
        // This override runs before the change check, so a bought ad removal or hide wins over any
        // showad request.
        if (PlayerPrefsM.removead == 1 || hide)
        {
            showad = false;
        }
        // Show and Hide are called only on a change, not every frame.
        if(prev_showad != showad)
        {
            prev_showad = showad;
            Debug.Log("ShowAd: switchto: "+showad);
            if(showad)
            {
                banner1.Show();
            }	
            else
            {
                banner1.Hide();
            }
        }
        if (refreshad)
        {
            // Cleared first, so each request reloads the banner only once.
            refreshad = false;
            banner1.Refresh();
        }
	}
}
