/*
 * Turns a click on a game-mode button into the mode choice. OnMouseUp starts a press animation on
 * two children. At 0.5 s, OnComplete stores the mode and starts the menu's closing. At 1.5 s,
 * seleseAnim restores the children's rotation, scale and alpha so the button looks as it did
 * before.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PilihGame : MonoBehaviour {
	[SerializeField] GameMode mode;
	
	// Use this for initialization
	void Start () {

	}
	
	void unable(){
		Init.wallCollider.enabled = false;
	}
	void OnMouseUp(){
		Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();

		Init.wallCollider.enabled = true;


		anim();
	}

	void anim(){
		Sequence seq = DOTween.Sequence();
		
		// Child 0 grows to 1.5 and turns +90 degrees over 0.3 s, then shrinks to 0 from 0.4 s;
		// child 1 grows, turns -90 degrees and fades out instead.
		base.transform.GetChild(0).DOScale(new Vector3(1.5f,1.5f,base.transform.GetChild(0).localScale.z),.3f).SetEase(Ease.OutQuad);
		Vector3 rot = base.transform.GetChild(0).rotation.eulerAngles;
		rot.z += 90;
		base.transform.GetChild(0).DORotate(rot,.3f,RotateMode.Fast).SetEase(Ease.OutQuad);
		seq.Insert(.4f,base.transform.GetChild(0).DOScale(new Vector3(0,0,base.transform.GetChild(0).localScale.z),.5f).SetEase(Ease.InBack));
		
		
		base.transform.GetChild(1).DOScale(new Vector3(1.5f,1.5f,base.transform.GetChild(1).localScale.z),.3f).SetEase(Ease.OutQuad);
		 rot = base.transform.GetChild(1).rotation.eulerAngles;
		rot.z -= 90;
		base.transform.GetChild(1).DORotate(rot,.3f,RotateMode.Fast).SetEase(Ease.OutQuad);
		base.transform.GetChild(1).GetComponent<SpriteRenderer>().DOFade(0,.3f).SetEase(Ease.OutQuad);
		
		Invoke("OnComplete",.5f);
		Invoke("seleseAnim",1.5f);
	}

	void OnComplete(){
		// isFreeMode must be set before animTutupPilihGameMode runs, because that method branches
		// on it; time_attack also stores newlevel = 1 in PlayerPrefs.
		if (mode == GameMode.classic) {
			PilihMode.isFreeMode = false;
		} else {
			PlayerPrefs.SetInt("newlevel",1);
            PilihMode.isFreeMode = true;
		}
		
		Camera.main.GetComponent<MenuAnim>().animTutupPilihGameMode();
	}

    void seleseAnim()
    {
		
        Vector3 rot;
        rot = transform.GetChild(1).rotation.eulerAngles;
		rot.z = 0;
		base.transform.GetChild(0).eulerAngles = rot;
        transform.GetChild(1).eulerAngles = rot;

        transform.GetChild(1).GetComponent<SpriteRenderer>().DOFade(1, .1f);
        base.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
        transform.GetChild(1).localScale = new Vector3(1, 1, 1);
	}
	
	private enum GameMode {
		classic,
		time_attack,
	}
}
