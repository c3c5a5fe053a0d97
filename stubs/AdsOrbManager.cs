// Stand-in for the AdsOrb ad service. No ad network is reachable here: plays are counted, an interstitial
// prints one line, and no rewarded ad is ever ready.
using UnityEngine;

public class AdsOrbManager
{
	public static readonly AdsOrbManager instance = new AdsOrbManager ();
	public int count, interstitials;

	public bool IsRewardAdsReady { get { return false; } }

	public void AddCount () { count++; }

	public void ShowInterstitial ()
	{
		interstitials++;
		Debug.Log ("AdsOrb: interstitial shown");
	}

	public void ShowReward () { Debug.Log ("AdsOrb: no rewarded ad ready"); }
}
