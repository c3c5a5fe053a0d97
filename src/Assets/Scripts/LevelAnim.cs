/*
 * Runs DOTween transitions for a screen of packs laid out as bagian, then rows, then items, each
 * item holding kupat and text children. Opening shrinks the diagonals in a stagger and pops in
 * every active item. Closing slides the centred pack's items away and rotates the six kotakTutup
 * objects. Going back regrows the diagonals and then loads PilihPack. The shared Init.wallCollider
 * is disabled partway through opening and re-enabled when going back, and each transition plays
 * one of two sounds.
 */
using UnityEngine;
using DG.Tweening;

public class LevelAnim : MonoBehaviour {

	[SerializeField] GameObject[] bagian;
	[SerializeField] GameObject[] diagonal;
	[SerializeField] GameObject[] kotakTutup;
	// Use this for initialization
	void Start () {
		Vector3 v = kotakTutup[0].transform.parent.position;
		// ScreenToWorldPoint of zero is the bottom-left corner, so the kotakTutup parent is moved
		// to the screen's left edge.
		v.x = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
		kotakTutup[0].transform.parent.position = v;
		animAwal();
	}

	void animAwal(){
		playBuka ();
		// Init.wallCollider stays enabled for the first 1.6 s of the opening animation.
		Invoke ("unable", 1.6f);

		Sequence sq = DOTween.Sequence();
		
		for(int k = 0; k < diagonal.Length; k++){
			Vector3 scale = diagonal[k].transform.localScale;
			// Each diagonal starts at x scale 7 and shrinks to 0 over 0.65 s, starting 0.15 s
			// after the previous one.
			scale.x = 7f;
			diagonal[k].transform.localScale = scale;
			sq.Insert(k * 0.15f, diagonal[k].transform.DOScale(new Vector3(0f, scale.y, scale.z), 0.65f).SetEase(Ease.OutQuad));
			
		}
		
		for(int i = 0; i < bagian.Length; i++){
			for(int j = 0; j < bagian[i].transform.childCount; j++){
				Transform children = bagian[i].transform.GetChild(j);
				for(int l = 0; l < children.childCount; l++){
					Transform children2 = children.GetChild(l);
					
					// Inactive items get no tweens and keep their current scale, rotation and
					// alpha.
					if(!children2.gameObject.activeSelf) continue;
					
					Vector3 v = children2.FindChild("kupat").rotation.eulerAngles;
					v.z -= 90f;
					// Start time is 0.6 s plus 0.02 s per item position; for example, item 2 in
					// row 1 with 5 items per row starts at 0.6 + 0.02 × 7 = 0.74 s.
					sq.Insert(0.6f + 0.02f* (l + j*children.childCount), children2.FindChild("kupat").DORotate(v, 0.4f).SetEase(Ease.OutQuad));
					

					Vector3 v3 = children2.FindChild("kupat").localScale;
					// Scale is set to zero now and tweened back to the saved value, so the item
					// grows in while it turns 90 degrees.
					children2.FindChild("kupat").localScale = new Vector3(0f,0f,v3.z);
					sq.Insert(0.6f + 0.02f* (l + j*children.childCount), children2.FindChild("kupat").DOScale(v3, 0.4f).SetEase(Ease.OutQuad));

					// The text is moved 0.2 along its own x to capture the target, then put back,
					// so it slides from its original spot to that offset.
					Vector3 v4 = children2.FindChild("text").position;
					children2.FindChild("text").Translate(new Vector3(0.2f, 0f, 0f), Space.Self);
					Vector3 v5 = children2.FindChild("text").position;
					children2.FindChild("text").position = v4;
					sq.Insert(0.6f + 0.02f* (l + j*children.childCount), children2.FindChild("text").DOMove(v5, 0.4f).SetEase(Ease.OutQuad));


					Color c = children2.FindChild("text").GetComponent<Renderer>().material.color;
					// Alpha starts at 0 and fades to 1 together with the other tweens of the item.
					c.a = 0f;
					children2.FindChild("text").GetComponent<Renderer>().material.color = c;

					sq.Insert(0.6f + 0.02f* (l + j*children.childCount), children2.FindChild("text").GetComponent<Renderer>().material.DOFade(1f, 0.4f).SetEase(Ease.OutQuad));
				}
			}
		}
	}

	public void animTutup(){
		// The sound plays at 1 s, when the first kotakTutup pair starts rotating.
		Invoke ("playTutup", 1f);
		Sequence sq = DOTween.Sequence();
		// Only the pack indexed by PindahLevel.idCenter on the object named menu is animated, so
		// it must be a valid bagian index.
		int bagianke = GameObject.Find ("menu").GetComponent<PindahLevel> ().idCenter;
		for(int i = 0; i < bagian[bagianke].transform.childCount; i++){
			Transform children = bagian[bagianke].transform.GetChild(i);
			for(int j = 0; j < children.childCount; j++){
				Transform children2 = children.GetChild(j);

				if(!children2.gameObject.activeSelf) continue;

				Vector3 v3 = children2.FindChild("kupat").position;
				children2.FindChild("kupat").Translate(new Vector3(0f, 4f, 0f), Space.Self);
				Vector3 v4 = children2.FindChild("kupat").position;
				children2.FindChild("kupat").position = v3;
				// The kupat moves to local x = 4 with an InBack ease, and each item starts 0.025 s
				// after the previous one.
				sq.Insert(0.025f* (i*children.childCount+j), children2.FindChild("kupat").DOLocalMoveX(4f, 1f).SetEase(Ease.InBack));
				
				v3 = children2.FindChild("text").position;
				children2.FindChild("text").Translate(new Vector3(4f, 0f, 0f), Space.Self);
				v4 = children2.FindChild("text").position;
				children2.FindChild("text").position = v3;
				// The text starts 0.025 s after its kupat and moves 4 units along its own x.
				sq.Insert(0.025f* (i*children.childCount+j) + 0.025f, children2.FindChild("text").DOMove(v4, 1f).SetEase(Ease.InBack));
			}
		}
		
		// The panels turn in pairs by opposite 90-degree rotations: 4 and 5 at 1.0 s, 2 and 3 at
		// 1.1 s, 0 and 1 at 1.2 s; at least six entries are required.
		Vector3 v = kotakTutup[0].transform.rotation.eulerAngles;
		v.z -= 90f;
		sq.Insert(1.2f, kotakTutup[0].transform.DORotate(v, 0.65f).SetEase(Ease.OutQuad));
		
		v = kotakTutup[1].transform.rotation.eulerAngles;
		v.z += 90f;
		sq.Insert(1.2f, kotakTutup[1].transform.DORotate(v, 0.65f).SetEase(Ease.OutQuad));
		
		v = kotakTutup[2].transform.rotation.eulerAngles;
		v.z -= 90f;
		sq.Insert(1.1f, kotakTutup[2].transform.DORotate(v, 0.65f).SetEase(Ease.OutQuad));
		
		v = kotakTutup[3].transform.rotation.eulerAngles;
		v.z += 90f;
		sq.Insert(1.1f, kotakTutup[3].transform.DORotate(v, 0.65f).SetEase(Ease.OutQuad));
		
		v = kotakTutup[4].transform.rotation.eulerAngles;
		v.z -= 90f;
		sq.Insert(1f, kotakTutup[4].transform.DORotate(v, 0.65f).SetEase(Ease.OutQuad));
		
		v = kotakTutup[5].transform.rotation.eulerAngles;
		v.z += 90f;
		sq.Insert(1f, kotakTutup[5].transform.DORotate(v, 0.65f).SetEase(Ease.OutQuad));
	}
	
	// Update is called once per frame
	void Update () {
		// Pressing Space starts the close animation directly.
		if(Input.GetKeyDown(KeyCode.Space)){
			animTutup();
		}
	}

	void unable(){
		Init.wallCollider.enabled = false;
	}

	public void animBalik()
	{
		playTutup ();
		// This undoes the disable from the opening animation before the scene changes.
		Init.wallCollider.enabled = true;
		Sequence sq = DOTween.Sequence();
		for(int i = 0; i < diagonal.Length; i++){
			Vector3 scale = diagonal[i].transform.localScale;
			// The diagonals grow back to x scale 7 on the same 0.15 s stagger, using an InQuad
			// ease.
			sq.Insert(i * 0.15f, diagonal[i].transform.DOScale(new Vector3(7f, scale.y, scale.z), 0.65f).SetEase(Ease.InQuad));
			
		}
		// balik runs when the last diagonal finishes; with 4 diagonals that is 3 × 0.15 + 0.65 =
		// 1.1 s.
		Invoke ("balik", (diagonal.Length - 1) * 0.15f +0.65f);
	}

	void balik()
	{
		// Stores BackFromLevel = 1 in PlayerPrefs before PilihPack loads.
		PlayerPrefs.SetInt ("BackFromLevel", 1);

		Application.LoadLevel("PilihPack");
	}

	void playBuka(){
		// The integer overload of Random.Range excludes the maximum, so each sound has a 1 in 2
		// chance.
		if (Random.Range (0, 2) == 0) {
			Sound.getAudioByID(Sound.SFX_ID.TRANS1).Play ();
		}else{
			Sound.getAudioByID(Sound.SFX_ID.TRANS2).Play ();
		}
	}

	void playTutup(){
		if (Random.Range (0, 2) == 0) {
			Sound.getAudioByID(Sound.SFX_ID.TRANS1).Play ();
		}else{
			Sound.getAudioByID(Sound.SFX_ID.TRANS2).Play ();
		}
	}
}
