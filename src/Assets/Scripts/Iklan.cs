/*
 * Creates a bottom smart banner ad once per run, unless PlayerPrefs holds the sudahPurchase key.
 */
using UnityEngine;

public class Iklan : MonoBehaviour {

	static bool loaded = false;

	static string MY_BANNERS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";	
	static string MY_INTERSTISIALS_AD_UNIT_ID1 = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	static string MY_INTERSTISIALS_AD_UNIT_ID2 = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

	public static GoogleMobileAdBanner banner;
	private static string ket;
	/// <summary>
	/// Static, so instances in later scenes skip Init after the first Start has run it.
	/// </summary>
	private static bool inited = false;
	void Start () {
		if (!inited)
			Init ();
	}

	public static void Init(){
		inited = true;
		if (PlayerPrefs.HasKey("sudahPurchase")==false) {
			SA_Singleton<AndroidAdMobController>.instance.Init(Iklan.MY_BANNERS_AD_UNIT_ID);
			Iklan.banner = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);		
			// The banner is shown as soon as it finishes loading, with no separate show call.
			Iklan.banner.ShowOnLoad = true;
		}
		

	}
}
