/*
 * Runs a persistent animated background shared across scene loads. Start keeps only the first
 * instance, makes it survive loads and slides child "2" into place. Update watches the loaded
 * scene name. Entering "InGame" reads angin from the main camera's Core_Game and starts the anim1
 * → anim2 → anim3 → anim1 loop on children "3" and "4". Any other scene sets angin to -1 and hides
 * children 3–5. Every frame, children "2" and "5" drift sideways and wrap around.
 */
using UnityEngine;
using DG.Tweening;

public class RandomBG : MonoBehaviour {

	/// <summary>
	/// Placement targets for the loop: indices 0–2 place child "4" in anim1–anim3 and indices 3–5
	/// place child "3", so at least six entries are needed.
	/// </summary>
	[SerializeField]
	Transform[]	trans;

	string sceneName;
	/// <summary>
	/// Set to -1 outside "InGame", and each animN returns early on -1, which lets the running loop
	/// stop after its current tween. Otherwise it holds Core_Game.Wind, and 1 selects the mirrored
	/// placements.
	/// </summary>
	int angin;
	/// <summary>
	/// Points at the surviving instance; duplicates destroy themselves before they can assign it.
	/// </summary>
	public static RandomBG curr;

	// Use this for initialization
	void Start () {
		// The check runs before this object renames itself, so the first instance finds nothing
		// and keeps itself. Later copies find that renamed object and destroy themselves.
		if(GameObject.Find("backgroundC")==null){
			curr=this;
			DontDestroyOnLoad(gameObject);
			name = "backgroundC";

			angin = -1;
			// Finds the destination by moving 12 units along the child's own up axis, then puts
			// the child back and tweens to that point over 1 s, so it slides in from where it was
			// placed.
			Vector3 oldPosition = transform.FindChild("2").position;
			transform.FindChild("2").Translate(new Vector3(0,12,0),Space.Self);
			Vector3 newPosition = transform.FindChild("2").position;
			transform.FindChild("2").position = oldPosition;
			transform.FindChild("2").DOMove(newPosition,1).SetEase(Ease.OutCubic);
		}
		else{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Each animN reads angin when it starts, so a new value takes effect at the next step of the
	/// loop. This does not restart a loop that has already stopped.
	/// </summary>
	public void reloadAngin(){
		angin = Camera.main.GetComponent<Core_Game>().Wind;
	}

	// Update is called once per frame
	void Update () {
		// sceneName starts null, so the first frame always takes this branch; after that it runs
		// once per scene change.
		if(sceneName!=Application.loadedLevelName){
			sceneName = Application.loadedLevelName;
			if(sceneName=="InGame"){
				angin = Camera.main.GetComponent<Core_Game>().Wind;
				transform.FindChild("3").GetComponent<SpriteRenderer>().enabled = true;
				transform.FindChild("4").GetComponent<SpriteRenderer>().enabled = true;
				transform.FindChild("5").GetComponent<SpriteRenderer>().enabled = true;
				// Starts the chain on each entry into "InGame"; later steps come only from tween
				// completions.
				anim1();
			}
			else{
				// Hiding 3–5 and setting -1 ends the loop once the in-flight tween on child "4"
				// completes.
				angin = -1;
				transform.FindChild("3").GetComponent<SpriteRenderer>().enabled = false;
				transform.FindChild("4").GetComponent<SpriteRenderer>().enabled = false;
				transform.FindChild("5").GetComponent<SpriteRenderer>().enabled = false;
			}
		}

		// Child "2" moves right at 0.1 units/s and child "5" moves left at 0.2 units/s in world
		// space, regardless of their rotation.
		transform.FindChild("2").Translate(new Vector3(1,0,0)*0.1f*Time.deltaTime,Space.World);
		transform.FindChild("5").Translate(new Vector3(-1,0,0)*0.2f*Time.deltaTime,Space.World);

		// Wraps child "2" from past x=8 back to x=-7, a 15-unit loop taking 150 s at 0.1 units/s.
		if(transform.FindChild("2").position.x>8){
			Vector3 pos = transform.FindChild("2").position;
			pos.x = -7;
			transform.FindChild("2").position = pos;
		}

		// Child "5" jumps from past x=-6 to x=6.5.
		if(transform.FindChild("5").position.x<-6){
			Vector3 pos = transform.FindChild("5").position;
			pos.x = 6.5f;
			transform.FindChild("5").position = pos;
		}
	}

	void anim1(){
		if(angin==-1){return;}
		transform.FindChild("4").position = trans[0].position;
		transform.FindChild("4").rotation = trans[0].rotation;
		transform.FindChild("3").position = trans[3].position;
		transform.FindChild("3").rotation = trans[3].rotation;
		transform.FindChild("3").localScale = trans[3].localScale;
		// With angin 1 both children are offset and turned 180° about z, so the later "up" moves
		// run the opposite way in world space.
		if(angin==1){
			transform.FindChild("4").Translate(new Vector3(0,12,0),Space.Self);
			transform.FindChild("3").Translate(new Vector3(0,7,0),Space.Self);
			transform.FindChild("4").Rotate(new Vector3(0,0,180),Space.Self);
			transform.FindChild("3").Rotate(new Vector3(0,0,180),Space.Self);
		}
		Vector3 oldPosition = transform.FindChild("4").position;
		transform.FindChild("4").Translate(new Vector3(0,12,0),Space.Self);
		Vector3 newPosition = transform.FindChild("4").position;
		transform.FindChild("4").position = oldPosition;
		// Child "4" takes 2 s to travel 12 units, and its completion calls anim2, which also
		// resets child "3".
		transform.FindChild("4").DOMove(newPosition,2).SetEase(Ease.Linear).OnComplete(anim2);

		oldPosition = transform.FindChild("3").position;
		transform.FindChild("3").Translate(new Vector3(0,4,0),Space.Self);
		newPosition = transform.FindChild("3").position;
		transform.FindChild("3").position = oldPosition;
		transform.FindChild("3").DOMove(newPosition,1.7f).SetEase(Ease.OutCubic);
		// Child "3" flattens to zero Y scale from 0.85 s to 1.7 s, finishing together with its 1.7
		// s move.
		DOTween.Sequence().Insert(0.85f,transform.FindChild("3").DOScaleY(0,0.85f).SetEase(Ease.OutCubic));
	}

	void anim2(){
		if(angin==-1){return;}
		// Same steps as anim1, using the second pair of targets.
		transform.FindChild("4").position = trans[1].position;
		transform.FindChild("4").rotation = trans[1].rotation;
		transform.FindChild("3").position = trans[4].position;
		transform.FindChild("3").rotation = trans[4].rotation;
		transform.FindChild("3").localScale = trans[4].localScale;
		if(angin==1){
			transform.FindChild("4").Translate(new Vector3(0,12,0),Space.Self);
			transform.FindChild("3").Translate(new Vector3(0,7,0),Space.Self);
			transform.FindChild("4").Rotate(new Vector3(0,0,180),Space.Self);
			transform.FindChild("3").Rotate(new Vector3(0,0,180),Space.Self);
		}
		Vector3 oldPosition = transform.FindChild("4").position;
		transform.FindChild("4").Translate(new Vector3(0,12,0),Space.Self);
		Vector3 newPosition = transform.FindChild("4").position;
		transform.FindChild("4").position = oldPosition;
		transform.FindChild("4").DOMove(newPosition,2).SetEase(Ease.Linear).OnComplete(anim3);

		oldPosition = transform.FindChild("3").position;
		transform.FindChild("3").Translate(new Vector3(0,4,0),Space.Self);
		newPosition = transform.FindChild("3").position;
		transform.FindChild("3").position = oldPosition;
		transform.FindChild("3").DOMove(newPosition,1.7f).SetEase(Ease.OutCubic);
		DOTween.Sequence().Insert(0.85f,transform.FindChild("3").DOScaleY(0,0.85f).SetEase(Ease.OutCubic));
	}
	
	void anim3(){
		if(angin==-1){return;}
		transform.FindChild("4").position = trans[2].position;
		transform.FindChild("4").rotation = trans[2].rotation;
		transform.FindChild("3").position = trans[5].position;
		transform.FindChild("3").rotation = trans[5].rotation;
		transform.FindChild("3").localScale = trans[5].localScale;
		if(angin==1){
			// Here angin 1 shifts both children sideways with no 180° turn, unlike anim1 and
			// anim2.
			transform.FindChild("4").Translate(new Vector3(5,1,0),Space.Self);
			transform.FindChild("3").Translate(new Vector3(3.6f,1,0),Space.Self);
		}
		Vector3 oldPosition = transform.FindChild("4").position;
		transform.FindChild("4").Translate(new Vector3(0,12,0),Space.Self);
		Vector3 newPosition = transform.FindChild("4").position;
		transform.FindChild("4").position = oldPosition;
		// Completion returns to anim1, closing the three-step loop.
		transform.FindChild("4").DOMove(newPosition,2).SetEase(Ease.Linear).OnComplete(anim1);

		oldPosition = transform.FindChild("3").position;
		transform.FindChild("3").Translate(new Vector3(0,4,0),Space.Self);
		newPosition = transform.FindChild("3").position;
		transform.FindChild("3").position = oldPosition;
		transform.FindChild("3").DOMove(newPosition,1.7f).SetEase(Ease.OutCubic);
		DOTween.Sequence().Insert(0.85f,transform.FindChild("3").DOScaleY(0,0.85f).SetEase(Ease.OutCubic));
	}
}
