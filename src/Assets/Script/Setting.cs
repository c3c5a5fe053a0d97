/*
 * One button script whose serialized tipe picks its role: open settings (0), return to menu (1),
 * toggle SFX (2) or BGM (3), show the leaderboard (4), close the shop (5) or show a reward ad (6).
 * Navigation buttons play a squash tween and act on its completion through MenuAnim on the main
 * camera. The toggles write the shared Sound volume and swap sprites. Clicks arrive through
 * OnMouseDown, so the object needs a collider.
 */
using UnityEngine;
using DG.Tweening;

public class Setting : MonoBehaviour {

	/// <summary>
	/// Only the values 0–6 are handled; any other value does nothing.
	/// </summary>
	[SerializeField]
	int tipe;
	[SerializeField]
	Sprite[]sp;

	// Use this for initialization
	void OnEnable () {
		if(tipe==3){
			// The volume value is used as a sprite index, so sp[0] is the off image and sp[1] the
			// on image, and the volume must stay within sp's range.
			GetComponent<SpriteRenderer>().sprite = sp[Sound.BGM_VOLUME];
		}else if(tipe==2){
			GetComponent<SpriteRenderer>().sprite=sp[Sound.SFX_VOLUME];
		}else if(tipe==6){
			// Reward-ad readiness is checked only on enable, so the button stays visible if the ad
			// later stops being ready.
			if(!AdsOrbManager.instance.IsRewardAdsReady){
				gameObject.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown() {
		if(tipe==0){
			// Shrinks to 0.2 over 0.15 s and regrows from 0.2 s to 0.35 s, then acts. tipe 0
			// regrows to 0.3, while the other buttons regrow to 0.4.
			DOTween.Sequence().Insert(0,transform.DOScale(0.2f,0.15f).SetEase(Ease.InCubic)).Insert(0.2f,transform.DOScale(0.3f,0.15f).SetEase(Ease.OutCubic)).OnComplete(openSetting);
			Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
		}
		if(tipe==1){
			DOTween.Sequence().Insert(0,transform.DOScale(0.2f,0.15f).SetEase(Ease.InCubic)).Insert(0.2f,transform.DOScale(0.4f,0.15f).SetEase(Ease.OutCubic)).OnComplete(openMenu);
			Sound.getAudioByID(Sound.SFX_ID.BACK).Play();
		}
		if(tipe == 3){
			// Toggles between 0 and 1 only, keeping the sprite index valid.
			if(Sound.BGM_VOLUME == 0){
				Sound.BGM_VOLUME = 1;
				GetComponent<SpriteRenderer>().sprite = sp[1];
			}else{
				Sound.BGM_VOLUME = 0;
				GetComponent<SpriteRenderer>().sprite = sp[0];
			}
		}
		if(tipe==2){
			if(Sound.SFX_VOLUME==0){
				Sound.SFX_VOLUME=1;
				GetComponent<SpriteRenderer>().sprite=sp[1];
			}else{
				Sound.SFX_VOLUME=0;
				GetComponent<SpriteRenderer>().sprite=sp[0];
			}
		}
		if(tipe==4){
			DOTween.Sequence().Insert(0,transform.DOScale(0.2f,0.15f).SetEase(Ease.InCubic)).Insert(0.2f,transform.DOScale(0.4f,0.15f).SetEase(Ease.OutCubic)).OnComplete(showLeaderboard);
			Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
		}
		if(tipe==5){
			DOTween.Sequence().Insert(0,transform.DOScale(0.2f,0.15f).SetEase(Ease.InCubic)).Insert(0.2f,transform.DOScale(0.4f,0.15f).SetEase(Ease.OutCubic)).OnComplete(tutupShop);
			Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
		}if(tipe==6){
			Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
			AdsOrbManager.instance.ShowReward();
		}
	}

	void showLeaderboard () {
		SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardsUI();
	}

	void tutupShop() {
		Camera.main.GetComponent<MenuAnim>().TutupShop();
	}

	void openSetting(){
		Camera.main.GetComponent<MenuAnim>().setting();
	}

	void openMenu(){
		Camera.main.GetComponent<MenuAnim>().menu();
	}
}
