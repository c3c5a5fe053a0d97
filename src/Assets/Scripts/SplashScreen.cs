/*
 * Plays two splash stages. Start fades the curtain sprite over a black background with logo 0
 * shown. On completion, nextSplash switches to white, shows logos 1 and 2, runs the curtain tween
 * again toward warnaTirai and loads scene 1 after 7 seconds. logo must hold at least three
 * entries.
 */
using UnityEngine;
using DG.Tweening;

public class SplashScreen : MonoBehaviour
{
	[SerializeField] private SpriteRenderer tirai;
	[SerializeField] private Color warnaTirai;
	[SerializeField] private GameObject[] logo;

	// Use this for initialization
	void Start ()
	{
		Camera.main.backgroundColor = Color.black;
		Color warnaTiraiHitam = Color.black;
		warnaTiraiHitam.a = 0;
		// Fade out over 2 s, recolour to transparent black over 3 s, fade in over 2 s: 7 s in all
		// before nextSplash.
		Sequence seq=DOTween.Sequence()
			.Append(tirai.DOFade(0,2).SetEase(Ease.InCubic))
			.Append(tirai.DOColor(warnaTiraiHitam,3))
			.Append(tirai.DOFade(1,2).SetEase(Ease.OutCubic))
			.OnComplete(nextSplash);
		logo [0].SetActive (true);
		logo [1].SetActive (false);
		logo [2].SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{			
	}

	private void nextSplash(){
		Camera.main.backgroundColor = Color.white;
		Color warnaTiraiWhite = warnaTirai;
		warnaTiraiWhite.a = 0;
		DOTween.Sequence()
			.Append(tirai.DOFade(0,2).SetEase(Ease.InCubic))
			.Append(tirai.DOColor(warnaTiraiWhite,3))
			.Append(tirai.DOFade(1,2).SetEase(Ease.OutCubic));
		logo [0].SetActive (false);
		logo [1].SetActive (true);
		logo [2].SetActive (true);
		// The 7 s delay matches the 2 + 3 + 2 seconds of the second sequence.
		Invoke("pindahScreen",7);
	}
	
	private void pindahScreen(){
		Application.LoadLevel (1);
	}
}
