/*
 * Handles a click on a navigation sprite: it pulses the sprite's scale to 0.2 and then 0.4, then
 * quits, sends the menu back to the game-mode pair, or loads the scene named in scene.
 */
using UnityEngine;
using DG.Tweening;

public class Nav : MonoBehaviour {

	[SerializeField] private string scene;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown(){
		DOTween.Sequence().Insert(0f,transform.DOScale(.2f,.15f).SetEase(Ease.InCubic)).Insert(.2f,transform.DOScale(.4f,.15f).SetEase(Ease.OutCubic));


		if (scene == "close") {
			Application.Quit ();
			return;
		}

		if (scene == "pilihGameMode") {
			Sound.getAudioByID(Sound.SFX_ID.BACK).Play();
			Camera.main.GetComponent<MenuAnim>().backGameMode();
			Init.wallCollider.enabled = true;
			return;
		}
			
			Application.LoadLevel (scene);
	}

}
