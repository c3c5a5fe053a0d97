/*
 * Drives the end-of-level result screen. Each time the object is enabled, awal plays a timed
 * iTween intro on its children, then schedules the star effect and an interstitial ad. Update
 * hit-tests clicks by collider name. "menu" closes the screen and hands off to Core_Game. "next"
 * and "replay" play closeAnim, store a scene in nextScene and load it later through CompleteAnim.
 * In free mode, "replay" opens the leaderboard and "Share" starts a share intent.
 */
using UnityEngine;


public class Result : MonoBehaviour {

	/// <summary>
	/// Written in Update and read by CompleteAnim, which runs later through Invoke. The value must
	/// be set before the delayed call fires.
	/// </summary>
	string nextScene;
	[SerializeField]
	Sprite	highScore;

	// Use this for initialization
	void Start () {
		// Start runs once, unlike OnEnable. In free mode it turns the replay button into a
		// half-size high-score button and shows Share.
		if(PilihMode.isFreeMode){
			transform.FindChild("replay").localScale = new Vector3(0.5f,0.5f,1);
			transform.FindChild("replay").GetComponent<SpriteRenderer>().sprite = highScore;
			transform.FindChild("Share").gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Runs on every enable, so the intro replays each time the screen is shown.
	/// </summary>
	void OnEnable () {
		awal();
	}

	void awal() {
		// iTween RotateBy multiplies its amounts by 360, so -0.25 is a 90° clockwise turn.
		// Timeline: diamond1 spins and grows to 0.5 over 0–0.4 s, then spins again and settles at
		// 0.35 over 0.4–0.8 s.
		iTween.RotateBy(transform.FindChild("diamond1").gameObject,iTween.Hash("z",-0.25f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.ScaleTo(transform.FindChild("diamond1").gameObject,iTween.Hash("x",0.5f,"y",0.5f,"time",0.4f,"EaseType","easeOutCubic"));
		
		iTween.RotateBy(transform.FindChild("diamond2").gameObject,iTween.Hash("delay",0.4f,"z",-0.25f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.ScaleTo(transform.FindChild("diamond2").gameObject,iTween.Hash("delay",0.4f,"x",0.65f,"y",0.65f,"time",0.4f,"EaseType","easeOutCubic"));
		
		iTween.RotateBy(transform.FindChild("diamond1").gameObject,iTween.Hash("delay",0.4f,"z",-0.25f,"time",0.4f,"EaseType","easeInOutCubic"));
		iTween.ScaleTo(transform.FindChild("diamond1").gameObject,iTween.Hash("delay",0.4f,"x",0.35f,"y",0.35f,"time",0.4f,"EaseType","easeInOutCubic"));
		
		// Over 0.8–1.2 s diamond2 shrinks from 0.65 to 0.3 and tints; diamond1 then pulses to 0.4
		// and back to 0.35 over 1.2–1.8 s.
		iTween.ScaleTo(transform.FindChild("diamond2").gameObject,iTween.Hash("delay",0.8f,"x",0.3f,"y",0.3f,"time",0.4f,"EaseType","easeInBack"));
		iTween.ColorTo(transform.FindChild("diamond2").gameObject,iTween.Hash("delay",0.8f,"color",new Color(0.93f,0.82f,0.25f),"time",0.4f,"EaseType","easeInOutCubic"));
		
		iTween.ScaleTo(transform.FindChild("diamond1").gameObject,iTween.Hash("delay",1.2f,"x",0.4f,"y",0.4f,"time",0.2f,"EaseType","easeInOutCubic"));
		iTween.ScaleTo(transform.FindChild("diamond1").gameObject,iTween.Hash("delay",1.4f,"x",0.35f,"y",0.35f,"time",0.4f,"EaseType","easeInOutCubic"));
		
		// A zero-time fade hides the button at once, so the delayed fade-in starts from
		// transparent.
		iTween.FadeTo(transform.FindChild("menu").gameObject,iTween.Hash("alpha",0f,"time",0f,"EaseType","easeInOutCubic"));
		iTween.FadeTo(transform.FindChild("menu").gameObject,iTween.Hash("delay",0.4f,"alpha",1f,"time",0.4f,"EaseType","easeInOutCubic"));
		iTween.MoveTo(transform.FindChild("menu").gameObject,iTween.Hash("delay",0.4f,"x",-0.6f,"time",0.4f,"EaseType","easeInOutCubic"));
		
		iTween.FadeTo(transform.FindChild("replay").gameObject,iTween.Hash("alpha",0f,"time",0f,"EaseType","easeInOutCubic"));
		iTween.FadeTo(transform.FindChild("replay").gameObject,iTween.Hash("delay",0.4f,"alpha",1f,"time",0.4f,"EaseType","easeInOutCubic"));
		// The free-mode replay button is narrower, so it stops at x 0.55 instead of 0.6.
		if(PilihMode.isFreeMode){
			iTween.MoveTo(transform.FindChild("replay").gameObject,iTween.Hash("delay",0.4f,"x",0.55f,"time",0.4f,"EaseType","easeInOutCubic"));
		}else{
			iTween.MoveTo(transform.FindChild("replay").gameObject,iTween.Hash("delay",0.4f,"x",0.6f,"time",0.4f,"EaseType","easeInOutCubic"));
		}			
		
		iTween.ScaleTo(transform.FindChild("next").gameObject,iTween.Hash("x",0.4f,"y",0.4f,"time",0.4f,"EaseType","easeInOutCubic"));
		iTween.FadeFrom(transform.FindChild("next").gameObject,iTween.Hash("delay",0.8f,"alpha",0f,"time",0.4f,"EaseType","easeInOutCubic"));
		iTween.RotateBy(transform.FindChild("next").gameObject,iTween.Hash("delay",0.8f,"z",-0.5f,"time",0.4f,"EaseType","easeInOutCubic"));
		
		iTween.ScaleTo(transform.FindChild("garis").gameObject,iTween.Hash("delay",0.8f,"y",0.3f,"time",0.4f,"EaseType","easeInOutCubic"));
		iTween.FadeFrom(transform.FindChild("garis").gameObject,iTween.Hash("delay",0.8f,"alpha",0f,"time",0.4f,"EaseType","easeInOutCubic"));
		
		iTween.FadeFrom(transform.FindChild("Score").gameObject,iTween.Hash("delay",1f,"alpha",0f,"time",0.4f,"EaseType","easeInOutCubic"));
		iTween.FadeFrom(transform.FindChild("Share").gameObject,iTween.Hash("delay",1f,"alpha",0f,"time",0.4f,"EaseType","easeInOutCubic"));

		// The star effect starts at 1.2 s, as diamond1's last pulse begins, and the ad is
		// requested at 1.5 s.
		Invoke("particleStar",1.2f);
		Invoke("showIklan",1.5f);
	}

	void particleStar(){
		// closeAnim deactivates starParticle, so leaving before 1.2 s skips both the effect and
		// its sound.
		if(transform.FindChild("starParticle").gameObject.activeSelf){
			transform.FindChild("starParticle").GetComponent<Animator>().enabled = true;
			transform.FindChild("starParticle").GetComponent<SpriteRenderer>().enabled = true;
			Sound.getAudioByID(Sound.SFX_ID.STAR).Play();
		}
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			// Picks the 2D collider under the click in world space. Buttons are matched by
			// GameObject name, so renaming a child breaks its button.
			Collider2D hit = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			if(hit!=null){
				if ( hit.name == "menu") {
					Sound.getAudioByID(Sound.SFX_ID.BACK).Play();
					
					// Every exit path except Share and free-mode replay turns this collider on
					// before closing the screen.
					GameObject.Find("wallCollider").GetComponent<Collider2D>().enabled=true;
					if(PilihMode.isFreeMode){
						Sound._bgm.playBGMBiasa();
					}
					closeAnim();
					// Calls Core_Game.animTutup after 0.35 s, partway through the 0.4 s close
					// tweens. This path does not load a scene itself.
					Invoke("transAnim",0.35f);
				} else if(hit.name=="next") {
					Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
					
					GameObject.Find("wallCollider").GetComponent<Collider2D>().enabled=true;
					if(Random.Range(0,2)==0){
						Sound.getAudioByID(Sound.SFX_ID.TRANS1).Play();
					}
					else{
						Sound.getAudioByID(Sound.SFX_ID.TRANS2).Play();
					}
					closeAnim();
					// Advances the stored level before the next scene is chosen; the default is
					// the current scene reloaded.
					PlayerPrefs.SetInt("level",PlayerPrefs.GetInt("level",0)+1);
					nextScene = Application.loadedLevelName;
					if(PilihMode.isFreeMode){
						// Free mode hands off to Core_Game and waits 1.5 s before loading, and
						// sets "newlevel" to 1.
						Camera.main.GetComponent<Core_Game>().animMainLagi();
						Invoke("CompleteAnim",1.5f);
						PlayerPrefs.SetInt("newlevel",1);
					}else{
						int newpack = PlayerPrefs.GetInt("pack",0)+1;
						// Example: with "pack" 0 and level just raised from 49 to 50, newpack is
						// 1. If buyedPack has one entry or buyedPack[1] is false, the next scene
						// is "PilihPack" instead of a reload.
						if(PlayerPrefs.GetInt("level",0)==50){
							if(newpack >= Init.buyedPack.Length || !Init.buyedPack[newpack]){
								nextScene = "PilihPack";
							}
						}
						// 0.8 s covers closeAnim, whose longest tween ends at 0.8 s, before the
						// scene loads.
						Invoke("CompleteAnim",0.8f);
					}
				} else if(hit.name=="replay"){
					Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
					if(PilihMode.isFreeMode){
						// In free mode, replay shows this Google Play leaderboard and leaves the
						// screen open.
						SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
					}else{
						Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
						
						GameObject.Find("wallCollider").GetComponent<Collider2D>().enabled=true;
						if(Random.Range(0,2)==0){
							Sound.getAudioByID(Sound.SFX_ID.TRANS1).Play();
						}else{
							Sound.getAudioByID(Sound.SFX_ID.TRANS2).Play();
						}
						closeAnim();
						// Non-free replay reloads the current scene without changing the stored
						// level.
						nextScene = Application.loadedLevelName;
						Invoke("CompleteAnim",0.8f);
					}
				} else if(hit.name=="Share"){
					// The message embeds the text currently shown in the Score TextMesh.
					AndroidSocialGate.StartShareIntent("Flou Game","I got "+transform.FindChild("Score").GetComponent<TextMesh>().text+" in FLOU, what's yours? #floupuzzle https://goo.gl/gjm05z","twi");
				}
			}
		}
	}

	/// <summary>
	/// Reverses the intro: diamonds spin and collapse to zero by 0.8 s, while menu and replay slide
	/// off to x 3 and -3 as they fade.
	/// </summary>
	void closeAnim(){
		iTween.RotateBy(transform.FindChild("diamond1").gameObject,iTween.Hash("z",0.25f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.ScaleTo(transform.FindChild("diamond1").gameObject,iTween.Hash("x",0.5f,"y",0.5f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.ScaleTo(transform.FindChild("diamond1").gameObject,iTween.Hash("delay",0.5f,"x",0f,"y",0f,"time",0.3f,"EaseType","easeInCubic"));
		
		iTween.RotateBy(transform.FindChild("diamond2").gameObject,iTween.Hash("z",-0.25f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.ScaleTo(transform.FindChild("diamond2").gameObject,iTween.Hash("x",0.45f,"y",0.45f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.ScaleTo(transform.FindChild("diamond2").gameObject,iTween.Hash("delay",0.4f,"x",0f,"y",0f,"time",0.3f,"EaseType","easeInCubic"));
		
		iTween.FadeTo(transform.FindChild("menu").gameObject,iTween.Hash("alpha",0f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.MoveTo(transform.FindChild("menu").gameObject,iTween.Hash("x",3f,"time",0.4f,"EaseType","easeOutCubic"));
		
		iTween.FadeTo(transform.FindChild("replay").gameObject,iTween.Hash("alpha",0f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.MoveTo(transform.FindChild("replay").gameObject,iTween.Hash("x",-3f,"time",0.4f,"EaseType","easeOutCubic"));
		
		iTween.FadeTo(transform.FindChild("next").gameObject,iTween.Hash("alpha",0f,"time",0.4f,"EaseType","easeOutCubic"));
		iTween.RotateBy(transform.FindChild("next").gameObject,iTween.Hash("z",-0.5f,"time",0.4f,"EaseType","easeOutCubic"));
		
		iTween.FadeTo(transform.FindChild("garis").gameObject,iTween.Hash("alpha",0f,"time",0.4f,"EaseType","easeOutCubic"));
		
		iTween.FadeTo(transform.FindChild("Score").gameObject,iTween.Hash("alpha",0f,"time",0.1f,"EaseType","easeInOutCubic"));
		iTween.FadeTo(transform.FindChild("Share").gameObject,iTween.Hash("alpha",0f,"time",0.1f,"EaseType","easeInOutCubic"));

		// Deactivating starParticle also blocks a pending particleStar call.
		transform.FindChild("starParticle").gameObject.SetActive(false);
	}

	/// <summary>
	/// Public loader; nextScene must already be set, as each Update path does before invoking it.
	/// </summary>
	public void CompleteAnim(){
		Application.LoadLevel(nextScene);
	}

	void transAnim(){
		Camera.main.GetComponent<Core_Game>().animTutup();
	}
	
	/// <summary>
	/// Asks the AdsOrbManager singleton for an interstitial, 1.5 s into the intro.
	/// </summary>
	public void showIklan(){
		AdsOrbManager.instance.ShowInterstitial();
	}
}
