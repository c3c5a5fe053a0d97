/*
 * Runs one board of a tile-flow puzzle. PlayMode parses a level string into a grid, builds the
 * tile objects and plays an opening transition. Update then takes a swipe, or a drag-and-release
 * through OverMe, SelectMe and releaseOnMe, that starts a flow from a colored source tile. The
 * flow is stepped on a cooldown: each step colors the visited tile and walks currIndex through map
 * by tile type, turns and wind until it stops, and then CekMenang checks for a filled board and
 * records stars or time-attack score. InputEnable is the shared switch (true while the player may
 * act, false while a flow runs), and a scripted tutorial (tutIdx) and a free-mode countdown gate
 * the same loop.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Core_Game : MonoBehaviour {
	[SerializeField] private GameObject	result;
	/// <summary>
	/// Prefab for every tile; code relies on its child order: 0 core, 1 corner/diamond, 2 overlay
	/// whose alpha shows hover and selection, 3 to 11 variant sprites.
	/// </summary>
	[SerializeField] private GameObject kotakPrefabs;
	/// <summary>
	/// Index 0 is the default corner color; indices 1 to 3 are the three source colors, shared by
	/// the matching star tiles so colors can be compared by equality.
	/// </summary>
	[SerializeField] private Color[]	warnaKotak;
	
	/// <summary>
	/// Set by SelectMe. Cleared, together with kotakOvered, whenever a move starts or is cancelled.
	/// </summary>
	private GameObject	kotakSelected;
	/// <summary>
	/// Set by OverMe only for a tile orthogonally next to kotakSelected, so it is always one step
	/// away from the selection.
	/// </summary>
	private GameObject	kotakOvered;
	/// <summary>
	/// Indexed [row, column]; row grows downward on screen. Holds null where the level code was 1
	/// (no tile).
	/// </summary>
	private GameObject[,] map;

	/// <summary>
	/// Doubles as the flow flag: Update steps a flow only while this is false, and every way a flow
	/// ends sets it back to true.
	/// </summary>
	public bool InputEnable=true;
	
	/// <summary>
	/// Step of the running flow as (row delta, column delta): x=1 is down, x=-1 up, y=1 right, y=-1
	/// left. Every branch leaves exactly one component at ±1.
	/// </summary>
	private Vector2		indexAddition;
	private Vector2		currIndex;
	/// <summary>
	/// Seconds until the next flow step: 0.06 for the first step, 0.08 after an ordinary tile, 0.68
	/// after a star match.
	/// </summary>
	private float		cd;
	/// <summary>
	/// Core color of the source tile, compared against each visited tile's corner color to detect a
	/// star match.
	/// </summary>
	private Color		selectedColor;
	/// <summary>
	/// 0 makes ubahHaluan turn clockwise at a dead end; any other value turns counter-clockwise.
	/// </summary>
	private int wind=0;
	
	[SerializeField] private AudioClip[] audio_release;
	
	[SerializeField] private TextMesh levelText;
	/// <summary>
	/// Decides the star reward in CekMenang. It starts true, initMap clears it when the level holds
	/// star tiles, and a matched star sets it true again.
	/// </summary>
	private bool getStar=true;
	public PilihMode mode;
	
	[SerializeField] private GameObject[] diagonal;
	[SerializeField] private GameObject tutText;
	/// <summary>
	/// -1 means no tutorial; 0 to 4 are the first-level steps, 10 and 11 the star step.
	/// </summary>
	private int tutIdx=-1;
	/// <summary>
	/// While true during tutorial step 3 the flow cooldown is frozen, and soundFlow stays silent
	/// whenever it is true. The time-up continue dialog also sets it.
	/// </summary>
	private bool pauseTut=false;
	private ArrayList listAnim; // list of anim that are called before flow finish

	/// <summary>
	/// Snaps every diagonal to x scale 7, the closed state that animTutup tweens to and that
	/// PlayMode's free-mode opening shrinks back to 0.
	/// </summary>
	public void setTutup(){
		for(int i=0;i<diagonal.Length;i++){
			Vector3 a=diagonal[i].transform.localScale;
			a.x=7.0f;
			diagonal[i].transform.localScale=a;
		}
	}
	
	[SerializeField] private GameObject[] kotakTutup;
	[SerializeField] private GameObject[] disableGO;
	/// <summary>
	/// Number of tiles processed by the current flow; reset to 0 when a flow starts.
	/// </summary>
	private int totFlow;
	/// <summary>
	/// Entry point for a board. It is ignored while the component is disabled, which happens at
	/// time-up until TimeAttackContinue.
	/// </summary>
	public void PlayMode(string levelCode,int wind){
		if(!enabled){
			return;
		}
		Sequence animateInit=DOTween.Sequence();
		// Must be read before GenerateKotak, which deletes this key at its end.
		if(PlayerPrefs.HasKey("newlevel")){
			Invoke("playBuka",0.05f);
			if(PilihMode.isFreeMode){
				// The timer only starts once the opening has had time to play; in free mode the
				// diagonals shrink one after another, 0.15 s apart.
				Invoke("unable",1.2f);
				for(int i=0;i<diagonal.Length;i++){
					float delay=i*0.15f;
					animateInit.Insert(delay,diagonal[i].transform.DOScaleX(0.0f,0.65f).SetEase(Ease.OutQuad));
				}
			}else{
				// Moves the panels' shared parent so its x sits on the left edge of the camera
				// view (viewport x 0).
				Vector3 vectorPos=kotakTutup[0].transform.parent.position;
				vectorPos.x=Camera.main.ViewportToWorldPoint(Vector3.zero).x;
				kotakTutup[0].transform.parent.position=vectorPos;
				
				// rot is taken before the ±90° twist, so each tween turns the panel back to its
				// original orientation. The pairs start at 0.05, 0.15 and 0.25 s.
				Vector3 rot=kotakTutup[0].transform.rotation.eulerAngles;
				kotakTutup[0].transform.Rotate(new Vector3(0.0f,0.0f,-90.0f));
				animateInit.Insert(0.05f,kotakTutup[0].transform.DORotate(rot,0.65f).SetEase(Ease.InQuad));
				
				rot=kotakTutup[1].transform.rotation.eulerAngles;
				kotakTutup[1].transform.Rotate(new Vector3(0.0f,0.0f,90.0f));
				animateInit.Insert(0.05f,kotakTutup[1].transform.DORotate(rot,0.65f).SetEase(Ease.InQuad));
				
				rot=kotakTutup[2].transform.rotation.eulerAngles;
				kotakTutup[2].transform.Rotate(new Vector3(0.0f,0.0f,-90.0f));
				animateInit.Insert(0.15f,kotakTutup[2].transform.DORotate(rot,0.65f).SetEase(Ease.InQuad));
				
				rot=kotakTutup[3].transform.rotation.eulerAngles;
				kotakTutup[3].transform.Rotate(new Vector3(0.0f,0.0f,90.0f));
				animateInit.Insert(0.15f,kotakTutup[3].transform.DORotate(rot,0.65f).SetEase(Ease.InQuad));
				
				rot=kotakTutup[4].transform.rotation.eulerAngles;
				kotakTutup[4].transform.Rotate(new Vector3(0.0f,0.0f,-90.0f));
				animateInit.Insert(0.25f,kotakTutup[4].transform.DORotate(rot,0.65f).SetEase(Ease.InQuad));
				
				rot=kotakTutup[5].transform.rotation.eulerAngles;
				kotakTutup[5].transform.Rotate(new Vector3(0.0f,0.0f,90.0f));
				// The last panel's completion calls unable, which starts the timer and disables
				// the wall collider.
				animateInit.Insert(0.25f,kotakTutup[5].transform.DORotate(rot,0.65f).SetEase(Ease.InQuad).OnComplete(unable));
			}
		}else{
			// Without the key no transition runs, so input is opened after 0.3 s.
			Invoke("unable",0.3f);
		}
		// Reset before initMap runs, because initMap may clear it again.
		getStar=true;
		enabled=true;
		InputEnable=true;
		// Parsing and building happen after the transition is queued, so the tiles' entry
		// animation choice also sees the newlevel key.
		GenerateKotak(initMap(levelCode));
		this.wind=wind;
		Sound.getAudioByID(Sound.SFX_ID.BACK).Play();
		if(PilihMode.isFreeMode){
			// Fresh list per free-mode board; it collects tile animations so time-up can pause
			// them.
			listAnim=new ArrayList();
			RandomBG.curr.reloadAngin();
			levelText.text=lvl+"";
		}else{
			levelText.text=(PlayerPrefs.GetInt("level",0)+1)+"";
		}
		// The tutorial runs only in the first pack outside free mode: step 0 on the first level
		// the first time, and the star step 10 on the second level.
		if(PlayerPrefs.GetInt("pack",0)==0 && !PilihMode.isFreeMode){
			if(PlayerPrefs.GetInt("level",0)==0 && !PlayerPrefs.HasKey("tutorial1")){
				animateInit.Insert(0.7f,tutText.transform.DOMoveY(2.55f,0.75f).SetEase(Ease.OutCubic));
				PlayerPrefs.SetInt("tutorial1",1);
				setTut(0);
			}else if(PlayerPrefs.GetInt("level",0)==1 && !PlayerPrefs.HasKey("tutorial2")){
				animateInit.Insert(0.7f,tutText.transform.DOMoveY(2.55f,0.75f).SetEase(Ease.OutCubic));
				setTut(10);
			}else{
				setTut(-1);
			}
		}else{
			setTut(-1);
		}
	}

	/// <summary>
	/// In free mode, fades every tile with anim3 and asks PilihMode to replay; otherwise reloads
	/// the current scene.
	/// </summary>
	private void replay(){
		if(PilihMode.isFreeMode){
			for(int i=0;i<map.GetLength(0);i++){
				for(int j=0;j<map.GetLength(1);j++){
					if(map[i,j]!=null) map[i,j].GetComponent<AnimKotak>().anim3();
				}
			}
			mode.replayLast();
		}else{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}

	[SerializeField] private ContinueTimeAttack conti;
	/// <summary>
	/// Order per frame: tutorial step 0 gate, time-attack countdown, button taps, then either swipe
	/// handling (idle) or one flow step (running).
	/// </summary>
	void Update () {
		// In step 0 nothing else runs; releasing the mouse moves to step 1.
		if(tutIdx==0){
			if(Input.GetMouseButtonUp(0)){
				setTut(1);
			}
			return;
		}
		//hitung time_attack
		if(timecounting && PilihMode.isFreeMode){
			time_TIME_RUSH-=Time.deltaTime;
			textTime.text=time_TIME_RUSH.ToString("00.00");
			// Time is up.
			if(time_TIME_RUSH<=0.0f){
				// With at least 30 gems, the continue dialog opens and the running tile animations
				// are paused. Either way the component disables itself so Update stops until
				// TimeAttackContinue re-enables it.
				if(Init.GEM>=30){
					textTime.text="00.00";
					conti.Buka();
					pauseTut=true;
					foreach(AnimKotak anim in listAnim){
						anim.currSeq.Pause();
					}
				}else{
					TimeAttackEnd();
				}
				enabled=false;
				return;
			}
		}

		//nge handle input
		if(Input.GetMouseButtonDown(0) && !result.activeSelf){
			// Converts the pointer to world space and hits whichever 2D collider lies under it;
			// the buttons are told apart by GameObject name.
			Collider2D hit=Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			if(hit!=null){
				if(hit.name=="replay"){				
					timecounting=false;
					
					Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
					
					// The button shrinks to 0.2 and grows back to 0.4 before replay runs, about
					// 0.35 s in all.
					DOTween.Sequence().Insert(0.0f,hit.transform.DOScale(0.2f,0.15f).SetEase(Ease.InCubic)).Insert(0.2f,hit.transform.DOScale(0.4f,0.15f).SetEase(Ease.OutCubic)).OnComplete(replay);
					// Undoes what unable did when the board opened.
					Init.wallCollider.enabled=true;
				}else if(hit.name=="menu"){
					timecounting=false;
					
					Sound.getAudioByID(Sound.SFX_ID.BACK).Play();
					
					DOTween.Sequence().Insert(0.0f,hit.transform.DOScale(0.2f,0.15f).SetEase(Ease.InCubic)).Insert(0.2f,hit.transform.DOScale(0.4f,0.15f).SetEase(Ease.OutCubic)).OnComplete(animTutup);
					Init.wallCollider.enabled=true;
					if(PilihMode.isFreeMode){
						Sound._bgm.playBGMBiasa();
					}
				}
			}
		}
		
		// game berlangsung	
		if(!result.activeSelf && InputEnable){
			// Read every frame, but acted on only while a tile is selected.
			Swapping.TipeSwap arah=Swapping.swap.arah;
			if(arah!=Swapping.TipeSwap.none && kotakSelected!=null){
				indexAddition=new Vector2();
				currIndex=new Vector2();
				
				currIndex.x=kotakSelected.GetComponent<Kotak>().indexI;
				currIndex.y=kotakSelected.GetComponent<Kotak>().indexJ;
				// Each direction first checks the grid edge. Right is also allowed during tutorial
				// step 2; the others need tutIdx -1, so the tutorial accepts only a right swipe.
				if(arah==Swapping.TipeSwap.right && kotakSelected.GetComponent<Kotak>().indexJ<map.GetLength(1)-1){
					if(tutIdx==2){
						setTut(3);
					}
					InputEnable=false;
					indexAddition.x=0.0f;
					indexAddition.y=1.0f;
				}else if(arah==Swapping.TipeSwap.left && kotakSelected.GetComponent<Kotak>().indexJ>0 && tutIdx==-1){
					InputEnable=false;
					indexAddition.x=0.0f;
					indexAddition.y=-1.0f;
				}else if(arah==Swapping.TipeSwap.down && kotakSelected.GetComponent<Kotak>().indexI<map.GetLength(0)-1 && tutIdx==-1){
					InputEnable=false;
					indexAddition.x=1.0f;
					indexAddition.y=0.0f;
				}else if(arah==Swapping.TipeSwap.up && kotakSelected.GetComponent<Kotak>().indexI>0 && tutIdx==-1){
					InputEnable=false;
					indexAddition.x=-1.0f;
					indexAddition.y=0.0f;
				}
				// cek value yg akan dicapai
				if(InputEnable){
					if(kotakOvered!=null){
						kotakOvered.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
					}
					if(kotakSelected!=null){
						kotakSelected.GetComponent<Kotak>().StopMagnitude();
						kotakSelected.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
					}
				}else{
					// The index is in range because the branch that chose indexAddition checked
					// the edge.
					GameObject kotakTujuan=map[kotakSelected.GetComponent<Kotak>().indexI+(int)indexAddition.x,kotakSelected.GetComponent<Kotak>().indexJ+(int)indexAddition.y];
					// An empty cell is given -1 so it is refused the same way as an already filled
					// tile.
					int tipeTujuan=kotakTujuan!=null?kotakTujuan.GetComponent<Kotak>().tipe:-1;
					
					// A swipe toward another source (type 1 to 3), a filled tile or a missing cell
					// is cancelled. The return skips the selection reset below.
					if((tipeTujuan>0 && tipeTujuan<4 )|| tipeTujuan==-1){
						if(kotakOvered!=null){
							kotakOvered.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
						}
						if(kotakSelected!=null){
							kotakSelected.GetComponent<Kotak>().StopMagnitude();
							kotakSelected.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
						}
						InputEnable=true;
						return;
					}
					
					// currIndex still points at the source tile, so the first flow step processes
					// the source itself and marks it filled.
					cd=0.06f;
					selectedColor=kotakSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().color;
					kotakSelected.GetComponent<Kotak>().StopMagnitude();
					

					// soundFlow loops only while InputEnable is false, so it must start after the
					// flag was cleared above.
					StartCoroutine(soundFlow());
					if(PilihMode.isFreeMode){
						listAnim.Clear();
					}
					// Killing the fade without completing it keeps its OnComplete from firing, so
					// balikinWind is called directly before the wind sound restarts.
					DOTween.Kill("windblow",false);
					balikinWind();
					Sound.getAudioByID(Sound.SFX_ID.WIND).Play();
					totFlow=0;
				}
				kotakSelected=kotakOvered=null;
			}
		}else if(!InputEnable){
			// selama game masih berlangsung (motongin)
			if((pauseTut) && tutIdx==3){
				if(Input.GetMouseButtonDown(0)){
					setTut(4);
				}
			}else{
				cd-=Time.deltaTime; // cooldown
			}
			if(cd<=0){
				// Delay before menang if this step ends the flow. It becomes 1.0 s when the last
				// tile was a star, leaving time for its animation.
				float invokeTime=0.2f;
				if(map[Mathf.RoundToInt(currIndex.x),Mathf.RoundToInt(currIndex.y)]!=null){
					totFlow++;
					// konversi dr GO ke Kotak
					Kotak component=map[Mathf.RoundToInt(currIndex.x),Mathf.RoundToInt(currIndex.y)].GetComponent<Kotak>();
					// Collected so that tungguTut or time-up can pause this flow's animations.
					if(tutIdx==3 || PilihMode.isFreeMode){
						listAnim.Add(component.GetComponent<AnimKotak>());
					}
					component.GetComponent<AnimKotak>().anim1();
					
					// A star matches when the corner color equals the source color. Example: a
					// tile from code 5 has corner warnaKotak[1] and matches a flow from a code 2
					// source, whose core is warnaKotak[1].
					if(component.transform.GetChild(1).GetComponent<SpriteRenderer>().color==selectedColor){
						component.GetComponent<AnimKotak>().animStar();
						Sound.getAudioByID(Sound.SFX_ID.STAR).Play();
						
						// Any single match during the board is enough for the star reward.
						getStar=true;
						if(tutIdx==10){
							PlayerPrefs.SetInt("tutorial2",1);
							setTut(11);
						}
						
						// Longer wait so the star animation plays before the flow moves on.
						cd=0.68f+0.0f;
						invokeTime=1.0f;
					}else{
						cd=0.08f+0.0f;
						// anim matiin
						//matiin efek star jika ini bukan star
						component.transform.GetChild(1).gameObject.SetActive(false);
					}
					// Every visited tile loses its core sprite, the source included.
					component.transform.GetChild(0).gameObject.SetActive(false);//core
					int tipeKotak=component.tipe;
					// Straight gray tiles (types 7 and 8) are tinted on both of their variant
					// sprites and do not change the direction.
					if(tipeKotak==7 || tipeKotak==8){
						component.transform.GetChild(4).GetComponent<SpriteRenderer>().color=selectedColor;
						component.transform.GetChild(3).GetComponent<SpriteRenderer>().color=selectedColor;
					}else if(tipeKotak==9){
						component.transform.GetChild(5).GetComponent<SpriteRenderer>().color=selectedColor;
						
						if(indexAddition.x==1){
							indexAddition.x=0;
							indexAddition.y=1;
						}else if(indexAddition.y==-1){
						// atas
							indexAddition.x=-1;
							indexAddition.y=0;
						}
					}else if(tipeKotak==10){
						component.transform.GetChild(6).GetComponent<SpriteRenderer>().color=selectedColor;
						
						if(indexAddition.x==-1){
							indexAddition.x=0;
							indexAddition.y=-1;
						}else if(indexAddition.y==1){
							indexAddition.x=1;
							indexAddition.y=0;
						}
					}else if(tipeKotak==11){
						component.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
						if(indexAddition.x==-1){
							// atas
							component.transform.GetChild(8).GetComponent<SpriteRenderer>().color=selectedColor;
							indexAddition.x=0.0f;
							indexAddition.y=1.0f;
						}else if(indexAddition.y==-1){
							component.transform.GetChild(8).GetComponent<SpriteRenderer>().color=selectedColor;
							// ubah y
							indexAddition.x=1.0f;
							indexAddition.y=0.0f;
						}else if(indexAddition.x==1){
							component.transform.GetChild(7).GetComponent<SpriteRenderer>().color=selectedColor;
							indexAddition.x=0.0f;
							indexAddition.y=-1.0f;
						}else if(indexAddition.y==1){
							component.transform.GetChild(7).GetComponent<SpriteRenderer>().color=selectedColor;
							indexAddition.x=-1.0f;
							indexAddition.y=0.0f;
						}
					}
					
					//kotakOvered g dipake
					if(tipeKotak==11){
						component.lewat++;
						if(component.lewat==2){
							component.tipe=-1;
						}
					}else{
						// warna dan tipe kotak
						if (tipeKotak==13){
							component.transform.GetChild(9).GetComponent<SpriteRenderer>().color=selectedColor;
						}else if(tipeKotak<7 || tipeKotak>11){
							component.transform.GetChild(2).GetComponent<SpriteRenderer>().color=selectedColor;
						}
						// Type 13 keeps its type, so the neighbor check below can still steer
						// toward it and CekMenang treats it as done.
						if(tipeKotak!=13){
							component.tipe=-1;
						}
					}
					// The flow bends toward a type 13 neighbor. When moving vertically it checks
					// right, then left; when moving horizontally it checks down, then up; if both
					// match, the second wins. A neighbor off the grid or without a tile throws,
					// the exception is logged, and the direction is kept.
					if(indexAddition.y==0){
						try{
							Kotak kopiKotak=map[Mathf.RoundToInt(currIndex.x),Mathf.RoundToInt(currIndex.y+1)].GetComponent<Kotak>();
							if(kopiKotak.tipe==13){
								indexAddition.x=0.0f;
								indexAddition.y=1.0f;
							}
						}catch(System.Exception e){
							Debug.Log(e.Message);
						}

						try{
							Kotak kopiKotak=map[Mathf.RoundToInt(currIndex.x),Mathf.RoundToInt(currIndex.y-1)].GetComponent<Kotak>();
							if(kopiKotak.tipe==13){
								indexAddition.x=0.0f;
								indexAddition.y=-1.0f;
							}
						}catch(System.Exception e){
							Debug.Log(e.Message);
						}

					}else{
						try{
							Kotak kopiKotak=map[Mathf.RoundToInt(currIndex.x+1),Mathf.RoundToInt(currIndex.y)].GetComponent<Kotak>();
							if(kopiKotak.tipe==13){
								indexAddition.x=1.0f;
								indexAddition.y=0.0f;
							}
						}catch(System.Exception e){
							Debug.Log(e.Message);
						}
						try{
							Kotak kopiKotak=map[Mathf.RoundToInt(currIndex.x-1),Mathf.RoundToInt(currIndex.y)].GetComponent<Kotak>();
							if(kopiKotak.tipe==13){
								indexAddition.x=-1.0f;
								indexAddition.y=0.0f;
							}
						}catch(System.Exception e){
							Debug.Log(e.Message);
						}
					}
					
					Vector2 tempIndex= new Vector2();
					// The current hole was already set to -1 above, so getOtherHole finds another
					// type 14 tile. With two holes, the flow jumps to the second; on its visit no
					// hole is left, so it steps on normally in the same direction.
					if (tipeKotak==14){ //lompat hole
						Vector2? hole=getOtherHole();
						if(hole.HasValue){
							tempIndex=hole.Value;
						}else{
							tempIndex.x=Mathf.Round(currIndex.x+indexAddition.x);
							tempIndex.y=Mathf.Round(currIndex.y+indexAddition.y);
						}
					}else{
						tempIndex.x=Mathf.Round(currIndex.x+indexAddition.x);
						tempIndex.y=Mathf.Round(currIndex.y+indexAddition.y);
					}
					// cek kotak selanjutnya
					if(Mathf.RoundToInt(tempIndex.x)>=0 
					   && Mathf.RoundToInt(tempIndex.x)<map.GetLength(0) 
					   && Mathf.RoundToInt(tempIndex.y)>=0 
					   && Mathf.RoundToInt(tempIndex.y)<map.GetLength(1) 
					   && map[Mathf.RoundToInt(tempIndex.x),Mathf.RoundToInt(tempIndex.y)]!=null
					   ){
					   	// kalo bukan kosong / ada gameobject nya
						Kotak kotakNow=map[Mathf.RoundToInt(tempIndex.x),Mathf.RoundToInt(tempIndex.y)].GetComponent<Kotak>();
						// Type 12 ends the flow without entering it. The following condition lists
						// what blocks: sources, filled tiles, type 7 when moving sideways, type 8
						// when moving vertically, and arrows approached from their closed sides.
						if(kotakNow.tipe==12){
							InputEnable=true;
						}else if((kotakNow.tipe>0 && kotakNow.tipe<4) 
								 || kotakNow.tipe==-1 
								 || (kotakNow.tipe==7 && indexAddition.x==0.0f) //abu-abu statik
								 || (kotakNow.tipe==8 && indexAddition.y==0.0f)
								 || (kotakNow.tipe==9 && (indexAddition.y==1.0f || indexAddition.x == -1.0f)) // abu-abu panah atas kanan 
								 || (kotakNow.tipe==10 && (indexAddition.y==-1.0f || indexAddition.x == 1.0f)) // abu-abu panah atas kiri
				 				 ){ //10 abu2 panah atas kiri, 9 abu2 panah atas kanan, 8 abu2 statik horizontal, 7 abu2 statik vertikal
								// tipe kotak statik
							if(tipeKotak<7 || tipeKotak>11){
								// The flow turns only on ordinary tiles. On types 7 to 11 the
								// retry below reaches the same blocked cell, so the flow stops
								// there.
								ubahHaluan(); // belok
							}
							// After one turn the next cell is checked again. Blocked, empty or
							// off-grid ends the flow; anything else is entered, so at most one
							// turn happens per step.
							tempIndex=new Vector2();
							tempIndex.x=Mathf.Round(currIndex.x+indexAddition.x);
							tempIndex.y=Mathf.Round(currIndex.y+indexAddition.y);
							 // cek tabrak dan anjlok
							 if(Mathf.RoundToInt(tempIndex.x)>=0 
							   && Mathf.RoundToInt(tempIndex.x)<map.GetLength(0) 
							   && Mathf.RoundToInt(tempIndex.y)>=0 
							   && Mathf.RoundToInt(tempIndex.y)<map.GetLength(1)
							   ){
								// if nabrak tembok or kotak ilang
								if(map[Mathf.RoundToInt(tempIndex.x),Mathf.RoundToInt(tempIndex.y)]!=null){
									kotakNow=map[Mathf.RoundToInt(tempIndex.x),Mathf.RoundToInt(tempIndex.y)].GetComponent<Kotak>();
									if(kotakNow.tipe==12){
										InputEnable=true;
									}else if((kotakNow.tipe>0 && kotakNow.tipe<4)
											 || kotakNow.tipe==-1
											 || (kotakNow.tipe==7 && indexAddition.x==0.0f) //abu-abu statik
											 || (kotakNow.tipe==8 && indexAddition.y==0.0f)
											 || (kotakNow.tipe==9 && (indexAddition.y==1 || indexAddition.x == -1)) // abu-abu panah atas kanan 
											 || (kotakNow.tipe==10 && (indexAddition.y==-1 || indexAddition.x == 1)) // abu-abu panah atas kiri
									 ){ //10 abu2 panah atas kiri, 9 abu2 panah atas kanan, 8 abu2 statik horizontal, 7 abu2 statik vertikal
										// ga tembus, berenti
										InputEnable=true;
									}else{
										//nembus tembok
										currIndex=tempIndex;
									}
								}else{
									// anjlok
									InputEnable=true;
								}
							 }else{
								InputEnable=true;
							 }
						}else{
							// Open cell: the flow advances and is processed on the next cooldown.
							currIndex=tempIndex;
						}
					}else{
						// An edge or an empty cell is handled like a block: turn, then retry once.
						// This retry's blocking list leaves out the arrow types 9 and 10.
						if(tipeKotak<7 || tipeKotak>11){
							ubahHaluan();//belok
						}
						tempIndex=new Vector2();
						tempIndex.x=Mathf.Round(currIndex.x+indexAddition.x);
						tempIndex.y=Mathf.Round(currIndex.y+indexAddition.y);
						if(Mathf.RoundToInt(tempIndex.x)>=0 
						   && Mathf.RoundToInt(tempIndex.x)<map.GetLength(0) 
						   && Mathf.RoundToInt(tempIndex.y)>=0 
						   && Mathf.RoundToInt(tempIndex.y)<map.GetLength(1) 
						   && map[Mathf.RoundToInt(tempIndex.x),Mathf.RoundToInt(tempIndex.y)]!=null
						   ){
						   	// kalo bukan kosong / 
							Kotak kotakNow=map[Mathf.RoundToInt(tempIndex.x),Mathf.RoundToInt(tempIndex.y)].GetComponent<Kotak>();
							if(kotakNow.tipe==12){
								InputEnable=true;
							}else if((kotakNow.tipe>0 && kotakNow.tipe<4) 
									 || kotakNow.tipe==-1 
									 || (kotakNow.tipe==7 && indexAddition.x==0.0f) //abu-abu statik
									 || (kotakNow.tipe==8 && indexAddition.y==0.0f)
					 				 ){ //8 abu2 statik horizontal, 7 abu2 statik vertikal
									// ga tembus, berenti
									InputEnable=true;
							}else{
								//nembus tembok
								currIndex=tempIndex;
							}
						}else{
							// anjlok
							InputEnable=true;
						}
					}
				}
				
				// The flow has ended: fade the wind out over 0.7 s under the id that a new flow
				// kills, play the tail sound, then check for a win.
				if(InputEnable){ // kalo selesai cek menang
					AudioSource windAudio=Sound.getAudioByID(Sound.SFX_ID.WIND);
					windAudio.DOFade(0.0f,0.7f).SetId("windblow").OnComplete(balikinWind);
					windAudio=Sound.getAudioByID(Sound.SFX_ID.WINDTAIL);
					windAudio.Play();
					CekMenang(invokeTime);
				}
			}
		}
	}

	/// <summary>
	/// Scans row by row and returns the first tile of type 14, or null when there is none.
	/// </summary>
	private Vector2? getOtherHole() {
		for (int i = 0; i < map.GetLength(0); i++) {
			for (int j = 0; j < map.GetLength(1); j++) {
				if(map[i,j]!=null && map[i,j].GetComponent<Kotak>().tipe==14){
					return new Vector2{x=i,y=j};
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Stops the wind loop. It runs after the fade-out, or directly when a new flow cancels that
	/// fade.
	/// </summary>
	private void balikinWind() {
		Sound.getAudioByID(Sound.SFX_ID.WIND).Stop();
		Sound.SFX_VOLUME=Sound.SFX_VOLUME;
	}

	/// <summary>
	/// A board is won when every existing tile has type -1 (filled), 12 or 13. An untouched type 0
	/// tile or a type 11 tile visited once keeps win false.
	/// </summary>
	private void CekMenang(float invokeTime){
		bool win=true;
		for(int i=0;i<map.GetLength(0);i++){
			for(int j=0;j<map.GetLength(1);j++){
				if(map[i,j]!=null && map[i,j].GetComponent<Kotak>().tipe!=-1 && map[i,j].GetComponent<Kotak>().tipe!=12 && map[i,j].GetComponent<Kotak>().tipe != 13){
					win=false;
				}
			}
		}
		
		if(win){
			if(!PilihMode.isFreeMode){
				if(getStar){
					result.transform.FindChild("starParticle").gameObject.SetActive(true);
					// Score per level: 2 with a star, 1 without. The gem is awarded only the first
					// time the level reaches 2, and a run without a star only raises 0 to 1, never
					// lowering an earlier result.
					if(Init.score[PlayerPrefs.GetInt("pack",0)][PlayerPrefs.GetInt("level",0)]!=2){
						Init.score[PlayerPrefs.GetInt("pack",0)][PlayerPrefs.GetInt("level",0)]=2;
						Init.GEM++;
					}
				}else{
					if(Init.score[PlayerPrefs.GetInt("pack",0)][PlayerPrefs.GetInt("level",0)]==0){
						Init.score[PlayerPrefs.GetInt("pack",0)][PlayerPrefs.GetInt("level",0)]=1;
					}
				}
				Init.SaveScore();
				Sound.getAudioByID(Sound.SFX_ID.STAGECLEAR).Play();
			}
			if(PilihMode.isFreeMode){
				timecounting=false;
			}
			// invokeTime comes from the last flow step, so a star finish waits 1.0 s and other
			// finishes 0.2 s.
			Invoke("menang",invokeTime);
		}
	}
	
	/// <summary>
	/// Fades every tile. Free mode then adds score and loads the next board through PilihMode;
	/// otherwise the result panel is shown, which blocks input in Update.
	/// </summary>
	private void menang (){
		//gantui anim putih
		for(int i=0;i<map.GetLength(0);i++){
			for(int j=0;j<map.GetLength(1);j++){
				if(map[i,j]!=null) map[i,j].GetComponent<AnimKotak>().anim3();
			}
		}
		if(PilihMode.isFreeMode){
			if(getStar){
				// Example: with a star and 12.7 s left, (int)12.7 is 12, 12/2 is 6, so 21 points
				// are added.
				score+=15+((int)(time_TIME_RUSH))/2;
			}else{
				score+=10+((int)(time_TIME_RUSH))/2;
			}
			timecounting=false;
			Camera.main.GetComponent<PilihMode>().playMode();
		}else{
			for(int i=0;i<disableGO.Length;i++){
				disableGO[i].SetActive(false);
			}
			result.SetActive(true);
		}
	}
	
	/// <summary>
	/// Level format: rows separated by '~', numbers by '-'. The array is square with side equal to
	/// the row count, so each row needs at least that many numbers; extras are ignored and a
	/// non-number makes int.Parse throw. Example: "2-0~0-0" gives a 2x2 grid.
	/// </summary>
	private int[,] initMap(string strMap){
		string[] splitMap=strMap.Split('~');
		int[,] retVal=new int[splitMap.Length,splitMap.Length];
		
		for(int i=0;i<retVal.GetLength(0);i++){
			string split=splitMap[i];
			string[] splitMapMap=split.Split('-');
			for(int j=0;j<retVal.GetLength(1);j++){
				retVal[i,j]=int.Parse(splitMapMap[j]);
				// Codes 5 to 7 are star tiles; if any exist, the star reward has to be earned in
				// play.
				if(retVal[i,j]>4 && retVal[i,j]<8){
					getStar=false;
				}
			}
		}
		
		return retVal;
	}

	// di desain setengah size kotak dr posisi tengah,
	// jadi geser kanan kiri atas bawah sebanyak size kotak/2
	private void GenerateKotak(int[,] intMap){
		Vector3 size=new Vector3();
		// Tile scale is 10 divided by the larger grid side; a 5x5 grid gives scale 2.
		size.x=size.y=intMap.GetLength(0)>intMap.GetLength(1)?(10.0f/intMap.GetLength(0)):(10.0f/intMap.GetLength(1));
		size.z=1.0f;
		map=new GameObject[intMap.GetLength(0),intMap.GetLength(1)];
		for(int i=0;i<intMap.GetLength(0);i++){
			for(int j=0;j<intMap.GetLength(1);j++){
				if(intMap[i,j]==1){
					// kotak kosong
					continue;
				}
				Vector3 pos=new Vector3();
				// Spacing is scale × 1.02 × 0.32, centered on the origin. For 5x5: step 0.6528, so
				// column 0 sits at x -1.3056 and column 4 at +1.3056.
				pos.x=-(size.x*1.02f*0.32f*((intMap.GetLength(0)-1.0f)/2.0f))+(size.x*1.02f*0.32f*j);
				pos.y=(size.y*1.02f*0.32f*((intMap.GetLength(1)-1.0f)/2.0f))-(size.y*1.02f*0.32f*i);
				// Each row down gets a z 0.01 lower than the row above it.
				pos.z=-i*0.01f;
				GameObject clone=Instantiate(kotakPrefabs,pos,Quaternion.identity) as GameObject;
				// Created inactive; awal1 or awal2 is called at the end of this loop.
				clone.SetActive(false);
				clone.transform.localScale=size;
				clone.AddComponent<Kotak>();
				// Overlay starts almost transparent. OverMe and SelectMe raise it to 0.5, and
				// resets set it to 0.9.
				clone.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.1f);
				clone.GetComponent<Kotak>().core=this;
				clone.GetComponent<Kotak>().indexI=i;
				clone.GetComponent<Kotak>().indexJ=j;
				// Each branch shows only the sprites for its code and sets the type. The colored
				// ones copy a palette color so the star comparison can use equality.
				if(intMap[i,j]==0){
					// core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=0;
				}else if(intMap[i,j]==2){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(true);
					// Sources (codes 2 to 4) show a core in palette colors 1 to 3, with the corner
					// hidden.
					clone.transform.GetChild(0).GetComponent<SpriteRenderer>().color=warnaKotak[1];
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					clone.transform.GetChild(1).GetComponent<SpriteRenderer>().color=warnaKotak[0];
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=1;
				}else if(intMap[i,j]==3){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(true);
					clone.transform.GetChild(0).GetComponent<SpriteRenderer>().color=warnaKotak[2];
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					clone.transform.GetChild(1).GetComponent<SpriteRenderer>().color=warnaKotak[0];
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=2;
				}else if(intMap[i,j]==4){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(true);
					clone.transform.GetChild(0).GetComponent<SpriteRenderer>().color=warnaKotak[3];
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					clone.transform.GetChild(1).GetComponent<SpriteRenderer>().color=warnaKotak[0];
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=3;
				}else if(intMap[i,j]==5){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(true);
					// Star tiles (codes 5 to 7) show only the corner, in palette colors 1 to 3.
					clone.transform.GetChild(1).GetComponent<SpriteRenderer>().color=warnaKotak[1];
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=4;
				}else if(intMap[i,j]==6){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(true);
					clone.transform.GetChild(1).GetComponent<SpriteRenderer>().color=warnaKotak[2];
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=5;
				}else if(intMap[i,j]==7){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(true);
					clone.transform.GetChild(1).GetComponent<SpriteRenderer>().color=warnaKotak[3];
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=6;
				}else if(intMap[i,j]==8){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//gray
					clone.transform.GetChild(3).GetComponent<SpriteRenderer>().color=Color.grey;
					clone.transform.GetChild(3).gameObject.SetActive(true);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=7;
				}else if(intMap[i,j]==9){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//gray
					clone.transform.GetChild(4).GetComponent<SpriteRenderer>().color=Color.gray;
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(true);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=8;
				}else if(intMap[i,j]==10){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(true);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=9;
				}else if(intMap[i,j]==11){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(true);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=10;
				}else if(intMap[i,j]==12){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(true);
					clone.transform.GetChild(8).gameObject.SetActive(true);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=11;
				}else if(intMap[i,j]==13){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//kotakgak
					clone.GetComponent<Collider2D>().enabled=false;
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(true);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=12;
				} else if(intMap[i,j]==14){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//kotakgak
					clone.GetComponent<Collider2D>().enabled=false;
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(true);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(false);
					//tipe
					clone.GetComponent<Kotak>().tipe=13;
				} else if(intMap[i,j]==15){
					//core
					clone.transform.GetChild(0).gameObject.SetActive(false);
					//corner
					clone.transform.GetChild(1).gameObject.SetActive(false);
					//kotakgak
					clone.GetComponent<Collider2D>().enabled=false;
					//gray
					clone.transform.GetChild(3).gameObject.SetActive(false);
					clone.transform.GetChild(4).gameObject.SetActive(false);
					clone.transform.GetChild(5).gameObject.SetActive(false);
					clone.transform.GetChild(6).gameObject.SetActive(false);
					clone.transform.GetChild(7).gameObject.SetActive(false);
					clone.transform.GetChild(8).gameObject.SetActive(false);
					clone.transform.GetChild(9).gameObject.SetActive(false);
					clone.transform.GetChild(10).gameObject.SetActive(false);
					clone.transform.GetChild(11).gameObject.SetActive(true);
					//tipe
					clone.GetComponent<Kotak>().tipe=14;
				}
				
				// A board opened with the transition uses awal1, any other board awal2.
				if(PlayerPrefs.HasKey("newlevel")){
					clone.GetComponent<AnimKotak>().awal1();
				}else{
					clone.GetComponent<AnimKotak>().awal2();
				}
				
				map[i,j]=clone;
			}
		}
		// The key is consumed here, so a later board in the same scene uses awal2 unless the key
		// is set again.
		PlayerPrefs.DeleteKey ("newlevel");
	}

	// tanda mouse nya diatas kotak / ditarik sampe ke kotak
	public void OverMe(GameObject overed){
		if(kotakSelected!=null){
			if((kotakSelected.GetComponent<Kotak>().indexI==overed.GetComponent<Kotak>().indexI && Mathf.Abs(kotakSelected.GetComponent<Kotak>().indexJ-overed.GetComponent<Kotak>().indexJ)==1) || (kotakSelected.GetComponent<Kotak>().indexJ==overed.GetComponent<Kotak>().indexJ && Mathf.Abs(kotakSelected.GetComponent<Kotak>().indexI-overed.GetComponent<Kotak>().indexI)==1)){
				overed.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.5f);
				if(overed!=kotakOvered){
					kotakOvered=overed;
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the overlay to the idle alpha.
	/// </summary>
	public void UnOverMe(GameObject overed){
		overed.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
	}
	
	/// <summary>
	/// Marks the pressed tile as the flow source; in tutorial step 1 this advances to step 2.
	/// </summary>
	public void SelectMe(GameObject selected){
		kotakSelected=selected;
		selected.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.5f);
		Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
		if(tutIdx==1){
			setTut(2);
		}
	}
	
	/// <summary>
	/// Release path for a flow: releasing on the highlighted neighbor starts a flow in that
	/// direction, and releasing anywhere else cancels the selection.
	/// </summary>
	public void releaseOnMe(GameObject released){
		if(released==kotakOvered){
			// TAP pas dikotak biru di tarik dan di release di kotak merah
			indexAddition=new Vector2();
			// kotakOvered is always a neighbor, so the difference is a unit step. The neighbor's
			// type is not checked here; the flow step's own blocking rules decide.
			indexAddition.x=kotakOvered.GetComponent<Kotak>().indexI-kotakSelected.GetComponent<Kotak>().indexI;
			indexAddition.y=kotakOvered.GetComponent<Kotak>().indexJ-kotakSelected.GetComponent<Kotak>().indexJ;
			// Tutorial step 2 accepts only a release to the right; anything else goes back to step
			// 1.
			if(tutIdx==2){
				if(Mathf.RoundToInt(indexAddition.y)==1){
					setTut(3);
				}else{
					if(kotakOvered!=null){
						kotakOvered.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
					}
					if(kotakSelected!=null){
						kotakSelected.GetComponent<Kotak>().StopMagnitude();
						kotakSelected.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
					}
					kotakSelected=kotakOvered=null;
					if(tutIdx==2){
						setTut(1);
					}
					return;
				}
			}
			
			InputEnable=false;
			cd=0.06f;
			currIndex=new Vector2();
			currIndex.x=kotakSelected.GetComponent<Kotak>().indexI;
			currIndex.y=kotakSelected.GetComponent<Kotak>().indexJ;
			selectedColor=kotakSelected.transform.GetChild(0).GetComponent<SpriteRenderer>().color;
			kotakSelected.GetComponent<Kotak>().StopMagnitude();
			kotakSelected=kotakOvered=null;
			StartCoroutine(soundFlow());
			if(PilihMode.isFreeMode){
				listAnim.Clear();
			}
			DOTween.Kill("windblow",false);
			balikinWind();
			Sound.getAudioByID(Sound.SFX_ID.WIND).Play();
			totFlow=0;
		}else{
			if(kotakOvered!=null){
					kotakOvered.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
			}
			if(kotakSelected!=null){
				kotakSelected.GetComponent<Kotak>().StopMagnitude();
				kotakSelected.transform.GetChild(2).GetComponent<SpriteRenderer>().color=new Color(1.0f,1.0f,1.0f,0.9f);
			}
			kotakSelected=kotakOvered=null;
			if(tutIdx==2){
				setTut(1);
			}
		}
	}
	
	/// <summary>
	/// Turns indexAddition by 90°. Example with wind 0: moving right (0,1) becomes down (1,0), then
	/// left (0,-1), then up, giving clockwise turns. A nonzero wind gives right → up → left → down.
	/// </summary>
	private void ubahHaluan (){
		if(wind==0){
			if(Mathf.RoundToInt(indexAddition.x)==0){
				// horizontal 
				if(Mathf.RoundToInt(indexAddition.y)==1){
					// kanan
					indexAddition.x=1;
				}else{
					// kiri
					indexAddition.x=-1;
				}
				indexAddition.y=0;
			}else{
				// vertikal
				if(Mathf.RoundToInt(indexAddition.x)==1){
					// bawah
					indexAddition.y=-1;
				}else{
					// atas
					indexAddition.y=1;
				}
				indexAddition.x=0;
			}
		}else{
			if(Mathf.RoundToInt(indexAddition.x)==0){
				// horizontal 
				if(Mathf.RoundToInt(indexAddition.y)==-1){
					// kanan
					indexAddition.x=1;
				}else{
					// kiri
					indexAddition.x=-1;
				}
				indexAddition.y=0;
			}else{
				// vertikal
				if(Mathf.RoundToInt(indexAddition.x)==1){
					// bawah
					indexAddition.y=1;
				}else{
					// atas
					indexAddition.y=-1;
				}
				indexAddition.x=0;
			}
		}
	}
	
	public void  setWind(int wind){
		this.wind=wind;
	}
	public int Wind{
		get{
			return wind;
		}
	}
	/// <summary>
	/// Called when the opening transition is over: starts the time-attack clock and disables the
	/// wall collider.
	/// </summary>
	private void unable(){
		timecounting=true;
		Init.wallCollider.enabled=false;
	}
	/// <summary>
	/// Moves the incoming text into the visible slot (child 0 at x 0) and parks child 1 at x 4,
	/// ready for the next change.
	/// </summary>
	private void balikinTutText(){
		tutText.transform.GetChild(0).GetComponent<TextMesh>().text=tutText.transform.GetChild(1).GetComponent<TextMesh>().text;
		Vector3	v=tutText.transform.GetChild(0).position;
		v.x=0.0f;
		tutText.transform.GetChild(0).position=v;
		v=tutText.transform.GetChild(1).position;
		v.x=4.0f;
		tutText.transform.GetChild(1).position=v;
	}
	/// <summary>
	/// Slides the old text out to x -4 and the new one in to x 0 over 0.2 s; balikinTutText then
	/// restores the slot layout.
	/// </summary>
	private void gantiTutText(string text){
		tutText.transform.GetChild(1).GetComponent<TextMesh>().text=text;
		tutText.transform.GetChild(0).DOMoveX(-4.0f,0.2f);
		tutText.transform.GetChild(1).DOMoveX(0.0f,0.2f).OnComplete(balikinTutText);
	}
	/// <summary>
	/// Shows each tutorial step. Step 0 locks input until the tap handled in Update. Step 3 starts
	/// a new animation list and pauses it after 0.2 s. Step 4 resumes and hides the text, and step
	/// 11 slides the text away and ends the tutorial.
	/// </summary>
	private void setTut(int idx){
		tutIdx=idx;
		if(tutIdx==0){
			balikinTutText();
			tutText.transform.GetChild(0).GetComponent<TextMesh>().text="Welcome to FLOW,\n\nyour goal is to fill\nthe board with color.\n(tap to proceed)";
			InputEnable=false;
		}else if(tutIdx==1){
			gantiTutText("HOLD on the red square");
			InputEnable=true;
		}else if(tutIdx==2){
			gantiTutText("SWIPE to right or RELEASE\non right of the red square");
		}else if(tutIdx==3){
			listAnim=new ArrayList();
			Invoke("tungguTut",0.2f);
		}else if(tutIdx==4){
			pauseTut=false;
			foreach(AnimKotak anim in listAnim){
				anim.currSeq.Play();
			}
			tutText.gameObject.SetActive(false);
		}else if(tutIdx==10){
			balikinTutText();
			tutText.transform.GetChild(0).GetComponent<TextMesh>().text="Achieve perfect score\nby filling the diamond\nwith the same color.";
		}else if(tutIdx==11){
			tutText.transform.DOMoveY(5.0f,0.5f);
			tutIdx=-1;
		}else{
			tutText.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs 0.2 s into the tutorial's first flow: pauses the tiles animated so far and sets
	/// pauseTut, which freezes the flow until the tap that moves to step 4.
	/// </summary>
	private void tungguTut(){
		gantiTutText("Tiles will flow to the swiped direction\nand turn clockwise whenever\nthey hit a dead end\n(tap to proceed)");
		pauseTut=true;
		foreach(AnimKotak anim in listAnim){
			anim.currSeq.Pause();
		}
	}
	/// <summary>
	/// Closes the board: the diagonals grow back to x scale 7 one after another, 0.15 s apart, and
	/// the selection scene loads after 1.2 s.
	/// </summary>
	public void animTutup(){		
		playTutup();
		Invoke("completeAnim",1.2f);
		Sequence animateInit=DOTween.Sequence();
		for(int i=0;i<diagonal.Length;i++){
			Vector3 s=diagonal[i].transform.localScale;
			float delay=i*0.15f;
			animateInit.Insert(delay,diagonal[i].transform.DOScale(new Vector3(7.0f,s.y,s.z),0.65f).SetEase(Ease.InQuad));
		}
	}
	/// <summary>
	/// Same closing tween with an extra 0.3 s delay and no scene change.
	/// </summary>
	public void animMainLagi(){
		Sequence animateInit=DOTween.Sequence();
		for(int i=0;i<diagonal.Length;i++){
			Vector3 s=diagonal[i].transform.localScale;
			float delay=i*0.15f+0.3f;
			animateInit.Insert(delay,diagonal[i].transform.DOScale(new Vector3(7.0f,s.y,s.z),0.65f).SetEase(Ease.InQuad));
		}
	}
	/// <summary>
	/// Free mode returns to the pack scene; other modes return to the level scene.
	/// </summary>
	public void completeAnim(){
		if(PilihMode.isFreeMode){
			Application.LoadLevel("PilihPack");
		}else{
			Application.LoadLevel("PilihLevel");
		}
	}
	/// <summary>
	/// Random.Range with int bounds returns 0 or 1, so each of the two transition sounds plays half
	/// the time.
	/// </summary>
	private void playBuka(){
		if(Random.Range(0,2)==0){
			Sound.getAudioByID(Sound.SFX_ID.TRANS1).Play();
		}else{
			Sound.getAudioByID(Sound.SFX_ID.TRANS2).Play();
		}
	}
	private void playTutup(){
		if(Random.Range(0,2)==0){
			Sound.getAudioByID(Sound.SFX_ID.TRANS1).Play();
		}else{
			Sound.getAudioByID(Sound.SFX_ID.TRANS2).Play();
		}
	}

	[SerializeField] private TextMesh textTime;
	/// <summary>
	/// Seconds left in time attack, counted down in Update while timecounting is set and added to
	/// the score by menang.
	/// </summary>
	public float time_TIME_RUSH;
	public int lvl;
	/// <summary>
	/// Set by unable once the board opens; cleared by the buttons and by a win.
	/// </summary>
	private bool timecounting=false;
	/// <summary>
	/// Plays a random release clip every 0.2 s while a flow runs, rotating through four audio
	/// sources. It ends on the first check after InputEnable turns true.
	/// </summary>
	private IEnumerator soundFlow(){
		int i=0;
		bool star=true;
		while(!InputEnable){
			// While a star sound plays, the first such check waits 0.4 s instead of playing; the
			// star flag lets this happen only once per flow.
			if(Sound.getAudioByID(Sound.SFX_ID.STAR).isPlaying && star){
				star=false;
				yield return new WaitForSeconds(0.4f);
				continue;
			}
			AudioSource audioX;
			// i cycles 0,1,2,3, so the sources play in the order FLOW1, FLOW2, FLOW3, FLOW4 and
			// then repeat.
			if(i==3){
				i=0;
				audioX=Sound.getAudioByID(Sound.SFX_ID.FLOW4);
			}else{
				if(i==0){
					audioX=Sound.getAudioByID(Sound.SFX_ID.FLOW1);
				}else if(i==1){
					audioX=Sound.getAudioByID(Sound.SFX_ID.FLOW2);
				}else if(i==2){
					audioX=Sound.getAudioByID(Sound.SFX_ID.FLOW3);
				}else{
					audioX=Sound.getAudioByID(Sound.SFX_ID.FLOW4);
				}
				i++;
			}
			audioX.clip=audio_release[Random.Range(0,audio_release.Length)];
			if(!pauseTut){
				audioX.Play();
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	public int score;
	/// <summary>
	/// Ends a time-attack run: submits the score when Google Play is connected, shows it on the
	/// result panel, fades the tiles and shows the result panel, which stops input in Update.
	/// </summary>
	public void TimeAttackEnd(){
		if(GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED){ // android verification that player has logged in our game.
			GooglePlayManager.Instance.SubmitScore("leaderboard_time_attack",score);
		}
		textTime.text=string.Empty;
		GameObject scoreText=result.transform.FindChild("Score").gameObject;
		scoreText.SetActive(true);
		scoreText.GetComponent<TextMesh>().text=score.ToString();
		// A new best is stored, and the score text's first child is shown.
		if(score>PlayerPrefs.GetInt("highscore",0)){
			PlayerPrefs.SetInt("highscore",score);
			scoreText.transform.GetChild(0).gameObject.SetActive(true);
		}
		for(int i=0;i<map.GetLength(0);i++){
			for(int j=0;j<map.GetLength(1);j++){
				if(map[i,j]!=null) map[i,j].GetComponent<AnimKotak>().anim3();
			}
		}
		for(int i=0;i<disableGO.Length;i++){
			disableGO[i].SetActive(false);
		}
		InputEnable=true;
		result.SetActive(true);
	}
	/// <summary>
	/// Continues after time-up: PilihMode resets the clock, Update runs again, and the paused tile
	/// animations and flow sounds resume.
	/// </summary>
	public void TimeAttackContinue(){
		mode.resetTime();
		enabled=true;
		foreach(AnimKotak anim in listAnim){
			anim.currSeq.Play();
		}
		pauseTut=false;
	}
}
