// Plain stand-in for the Android plugin's AdMob ad service: banners only keep whether they show.
using UnityEngine;

public enum GoogleGenger { Unknown }
public enum GADBannerSize { BANNER }

public class GoogleMobileAdBanner
{
	public bool IsShowing { get; private set; }
	public void Show() { IsShowing = true; }
	public void Hide() { IsShowing = false; }
	public void Refresh() { }
}

public class AndroidAdMobController
{
	public string unitId;
	public GoogleGenger gender;
	/// <summary>The banner created last, for the host to print.</summary>
	public GoogleMobileAdBanner banner;

	public void Init(string adUnitId) { unitId = adUnitId; }
	public void SetGender(GoogleGenger value) { gender = value; }
	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return banner = new GoogleMobileAdBanner(); }
}
