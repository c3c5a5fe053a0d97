/*
 * Runs the menu scene's transitions with DOTween. Start pins the top bar and gem text to the
 * screen edges and picks one of three entry animations. Public methods, some called by Nav and
 * PilihGame, slide the game-mode pair, the pack list, the shop and the settings panel in and out.
 * Several transitions enable Init.wallCollider before they start, and unable turns it off when a
 * tween completes or an Invoke delay runs out. PilihMode.isFreeMode decides whether closing the
 * game-mode pair opens the pack list or loads InGame.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;



public class MenuAnim : MonoBehaviour {

	/// <summary>
	/// Each entry needs children named kupat, text, point and Buy, looked up by name on every
	/// animation call.
	/// </summary>
	[SerializeField] private GameObject[] pack;
	[SerializeField] private GameObject[] diagonal;
	[SerializeField] private GameObject settingObj,menuObj;
	[SerializeField] private GameObject[] gameModeObj;
	[SerializeField] private TextMesh gemText;
    /// <summary>
    /// Static handle assigned in Start, so code without a reference to this component can reach the
    /// gem text.
    /// </summary>
    public static TextMesh GEMTEXT;

    [SerializeField] private GameObject Shop;
    [SerializeField] private GameObject Top;
	// Use this for initialization
	void Start () {
        // Only x changes: viewport corner (1,1) gives the world x of the right screen edge, and
        // Top sits 0.1 units inside it, keeping its own y and z.
        Vector3 p = Top.transform.position;
        Vector3 a = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, 0));
        p.x = a.x - 0.1f;
        Top.transform.position = p;


        p = gemText.transform.position;
        a = Camera.main.ViewportToWorldPoint(new Vector3(0f, 1f, 0));
        p.x = a.x + 1.4f;
        gemText.transform.position = p;
        GEMTEXT = gemText;

        GEMTEXT.text = Init.GEM.ToString();
        // A value of 1 selects the return animation; the key is deleted right after, so the next
        // Start takes another branch unless the key is set again.
        if (PlayerPrefs.GetInt("BackFromLevel",0) == 1)
        {
            animBack();
            menuObj.SetActive(true);
            PlayerPrefs.DeleteKey("BackFromLevel");
        }
        else if (PilihMode.isFreeMode)
        {
            // Diagonals are forced to x scale 7 and shrink to 0, each starting 0.15 s after the
            // previous one; the game-mode pair starts sliding in at 0.3 s while they are still
            // shrinking.
            Sequence seq = DOTween.Sequence();
            for (int i = 0; i < diagonal.Length; i++)
            {
                
                Vector3 scale = diagonal[i].transform.localScale;
                scale.x = 7f;
                diagonal[i].transform.localScale = scale;
                seq.Insert(i * .15f, diagonal[i].transform.DOScale(new Vector3(0f, scale.y, scale.z), .65f).SetEase(Ease.OutQuad));
            }
            Invoke("animBukaPilihGameMode", .3f);
        }
        else
        {
            animBukaPilihGameMode();
        }
	}

    public void BukaShop()
    {
        // Deactivating then reactivating Shop runs OnDisable and OnEnable on its components before
        // it slides to the origin, keeping its z.
        Init.wallCollider.enabled = true;
		Shop.SetActive(false);
		Shop.SetActive(true);
        Shop.transform.DOMove(new Vector3(0, 0, Shop.transform.position.z), 0.5f).OnComplete(unable);
    }

    public void TutupShop()
    {
        Init.wallCollider.enabled = true;
		// Closing only moves the shop to (-6, 6) and leaves it active, so the next BukaShop slides
		// it from there.
		Shop.transform.DOMove(new Vector3(-6, 6, Shop.transform.position.z), 0.5f).OnComplete(unable);
    }

	public void animBukaPilihGameMode(){
		menuObj.SetActive(false);
		gameModeObj[0].transform.DOMoveX(-0.4f,0.5f);
		// Both slides last 0.5 s, so hooking unable to the second one alone clears the collider
		// after both have finished.
		gameModeObj[1].transform.DOMoveX(0.4f,0.5f).OnComplete(unable);

	}
	public void animTutupPilihGameMode(){
		Init.wallCollider.enabled = true;
		gameModeObj[0].transform.DOMoveX(-5f,0.8f).SetEase(Ease.InOutBack);
		gameModeObj[1].transform.DOMoveX(5f,0.8f).SetEase(Ease.InOutBack);

        // PilihMode.isFreeMode must already be set, as PilihGame.OnComplete does. Otherwise the
        // pack list opens at 0.5 s, during the 0.8 s slide-out. In free mode the diagonals close
        // and InGame loads at 2 s; with three diagonals the last one ends at 0.3 + 2 × 0.15 + 0.65
        // = 1.25 s.
        if (!PilihMode.isFreeMode)
        {
            Invoke("animBuka", 0.5f);
        }
        else
        {
            animTutupGameMode();
            Invoke("pindahInGame", 2f);
        }
	}
    void pindahInGame()
    {
        Application.LoadLevel("InGame");
    }

	void animBuka(){
		menuObj.SetActive(true);
		Sequence sq = DOTween.Sequence();

		sq.Insert(.3f, menuObj.transform.FindChild("bawah").DOMoveY(0,.5f));
		for (var i = 0; i < pack.Length; i++)
		{
			
			// Each kupat ends at scale 0.2 on x and y, whatever its current scale: it is snapped
			// to 0 and grown, each pack starting 0.1 s after the previous one.
			Vector3 scale = pack[i].transform.FindChild("kupat").localScale;
			scale = new Vector3(.2f,.2f,scale.z);
			pack[i].transform.FindChild("kupat").localScale = new Vector3(0,0,scale.z);
			sq.Insert(.1f*i, pack[i].transform.FindChild("kupat").DOScale(scale,.3f).SetEase(Ease.OutQuad));

			Vector3 rot = pack[i].transform.FindChild("kupat").rotation.eulerAngles;
			rot.z = 0;
			sq.Insert(.1f*i,pack[i].transform.FindChild("kupat").DORotate(rot,.4f,RotateMode.Fast).SetEase(Ease.OutQuad));

			// The destination is found by translating 3 units along the child's own -x, reading
			// the position and restoring it. Offsets are relative to where the child is now, so
			// opening and closing calls must alternate or the children drift 3 units per call.
			Vector3 posisi = pack[i].transform.FindChild("text").position;
			pack[i].transform.FindChild("text").Translate(new Vector3(-3f,0,0),Space.Self);
			Vector3 tujuan = pack[i].transform.FindChild("text").position;
			pack[i].transform.FindChild("text").position = posisi;		
			sq.Insert(.1f*i, pack[i].transform.FindChild("text").DOMove(tujuan,.4f).SetEase(Ease.OutQuad));
			
			posisi = pack[i].transform.FindChild("point").position;
			pack[i].transform.FindChild("point").Translate(new Vector3(3f,0,0),Space.Self);
			tujuan = pack[i].transform.FindChild("point").position;
			pack[i].transform.FindChild("point").position = posisi;
			sq.Insert(.1f*i, pack[i].transform.FindChild("point").DOMove(tujuan,.4f).SetEase(Ease.OutQuad));
		}


		Invoke("unable",.8f);
		
	}
	
	public void animTutup(){
		Invoke("playTutup",.8f);
		Sequence sq = DOTween.Sequence();
		
		sq.Insert(.5f, menuObj.transform.FindChild("bawah").DOMoveY(-2,.5f).SetEase(Ease.InBack));	
		
		for (var i = 0; i < pack.Length; i++)
		{
			Vector3 scale = pack[i].transform.FindChild("kupat").localScale;
			// Packs close together rather than staggered: kupat turns to z = 90 from 0.25 s and
			// shrinks from 0.4 s, while text, point and Buy slide by offsets that mirror the
			// opening ones.
			sq.Insert(.4f, pack[i].transform.FindChild("kupat").DOScale(new Vector3(0,0,scale.z),.3f).SetEase(Ease.InBack));
			
			Vector3 rot = pack[i].transform.FindChild("kupat").rotation.eulerAngles;
			rot.z = 90;
			sq.Insert(.25f,pack[i].transform.FindChild("kupat").DORotate(rot,.4f,RotateMode.Fast).SetEase(Ease.InBack));


			Vector3 posisi = pack[i].transform.FindChild("text").position;
			pack[i].transform.FindChild("text").Translate(new Vector3(3f,0,0),Space.Self);
			Vector3 tujuan = pack[i].transform.FindChild("text").position;
			pack[i].transform.FindChild("text").position = posisi;	
			sq.Insert(.4f, pack[i].transform.FindChild("text").DOMove(tujuan,.6f).SetEase(Ease.InBack));
			
			posisi = pack[i].transform.FindChild("point").position;
			pack[i].transform.FindChild("point").Translate(new Vector3(-3f,0,0),Space.Self);
			tujuan = pack[i].transform.FindChild("point").position;
			pack[i].transform.FindChild("point").position = posisi;
			sq.Insert(.4f, pack[i].transform.FindChild("point").DOMove(tujuan,.6f).SetEase(Ease.InBack));

			posisi = pack[i].transform.FindChild("Buy").position;
			pack[i].transform.FindChild("Buy").Translate(new Vector3(3f,0,0),Space.Self);
			tujuan = pack[i].transform.FindChild("Buy").position;
			pack[i].transform.FindChild("Buy").position = posisi;
			sq.Insert(.4f, pack[i].transform.FindChild("Buy").DOMove(tujuan,.6f).SetEase(Ease.InBack));
		}

		for (int i = 0; i < diagonal.Length; i++)
		{
			
			Vector3 scale = diagonal[i].transform.localScale;
			sq.Insert(.8f+ i * .15f, diagonal[i].transform.DOScale(new Vector3(7f, scale.y, scale.z), .65f).SetEase(Ease.InQuad));
		}
	}

	public void animTutupGameMode(){
		Invoke("playTutup",.3f);
		
		Sequence sq = DOTween.Sequence();
		for (int i = 0; i < diagonal.Length; i++)
		{
			
			Vector3 scale = diagonal[i].transform.localScale;
			sq.Insert(.3f+ i * .15f, diagonal[i].transform.DOScale(new Vector3(7f, scale.y, scale.z), .65f).SetEase(Ease.InQuad));
		}
	}
	public void backGameMode(){
		// Closes the pack list like animTutup, but without diagonals or sound. Everything ends by
		// 1.0 s (bottom bar 0.5 + 0.5, packs 0.4 + 0.6), so the game-mode pair returns at 1.25 s,
		// and its unable clears the collider that Nav enabled.
		Invoke("animBukaPilihGameMode",1.25f);
		Sequence sq = DOTween.Sequence();
		sq.Insert(.5f, menuObj.transform.FindChild("bawah").DOMoveY(-2,.5f).SetEase(Ease.InBack));	
		
		for (var i = 0; i < pack.Length; i++)
		{
			Vector3 scale = pack[i].transform.FindChild("kupat").localScale;
			sq.Insert(.4f, pack[i].transform.FindChild("kupat").DOScale(new Vector3(0,0,scale.z),.3f).SetEase(Ease.InBack));
			
			Vector3 rot = pack[i].transform.FindChild("kupat").rotation.eulerAngles;
			// Unlike in animTutup, the rotation is relative: 90 degrees are added to the current z
			// angle.
			rot.z +=90;
			sq.Insert(.25f,pack[i].transform.FindChild("kupat").DORotate(rot,.4f,RotateMode.Fast).SetEase(Ease.InBack));
			

			Vector3 posisi = pack[i].transform.FindChild("text").position;
			pack[i].transform.FindChild("text").Translate(new Vector3(3f,0,0),Space.Self);
			Vector3 tujuan = pack[i].transform.FindChild("text").position;
			pack[i].transform.FindChild("text").position = posisi;	
			sq.Insert(.4f, pack[i].transform.FindChild("text").DOMove(tujuan,.6f).SetEase(Ease.InBack));
			
			posisi = pack[i].transform.FindChild("point").position;
			pack[i].transform.FindChild("point").Translate(new Vector3(-3f,0,0),Space.Self);
			tujuan = pack[i].transform.FindChild("point").position;
			pack[i].transform.FindChild("point").position = posisi;
			sq.Insert(.4f, pack[i].transform.FindChild("point").DOMove(tujuan,.6f).SetEase(Ease.InBack));

			posisi = pack[i].transform.FindChild("Buy").position;
			pack[i].transform.FindChild("Buy").Translate(new Vector3(3f,0,0),Space.Self);
			tujuan = pack[i].transform.FindChild("Buy").position;
			pack[i].transform.FindChild("Buy").position = posisi;
			sq.Insert(.4f, pack[i].transform.FindChild("Buy").DOMove(tujuan,.6f).SetEase(Ease.InBack));
		}
	}

	/// <summary>
	/// Same opening as animBuka, plus diagonals shrinking from 7 to 0. The packs start at 0.5 s so
	/// the diagonals lead, and each kupat returns to its own stored scale instead of 0.2.
	/// </summary>
	void animBack(){
        Invoke("playBuka", 0.1f);
        Sequence sq = DOTween.Sequence();
		
		sq.Insert(.3f, menuObj.transform.FindChild("bawah").DOMoveY(0,.5f));		
		
		for (var i = 0; i < pack.Length; i++)
		{
			Vector3 scale = pack[i].transform.FindChild("kupat").localScale;
			pack[i].transform.FindChild("kupat").localScale = new Vector3(0,0,scale.z);			
			sq.Insert(.1f*i+.5f, pack[i].transform.FindChild("kupat").DOScale(scale,.3f).SetEase(Ease.OutQuad));
			
			Vector3 rot = pack[i].transform.FindChild("kupat").rotation.eulerAngles;
			rot.z +=90;
			sq.Insert(.1f*i+.5f,pack[i].transform.FindChild("kupat").DORotate(rot,.4f,RotateMode.Fast).SetEase(Ease.OutQuad));
			
			Vector3 posisi = pack[i].transform.FindChild("text").position;
			pack[i].transform.FindChild("text").Translate(new Vector3(-3f,0,0),Space.Self);
			Vector3 tujuan = pack[i].transform.FindChild("text").position;
			pack[i].transform.FindChild("text").position = posisi;		
			sq.Insert(.1f*i+.5f, pack[i].transform.FindChild("text").DOMove(tujuan,.4f).SetEase(Ease.OutQuad));
			
			posisi = pack[i].transform.FindChild("point").position;
			pack[i].transform.FindChild("point").Translate(new Vector3(3f,0,0),Space.Self);
			tujuan = pack[i].transform.FindChild("point").position;
			pack[i].transform.FindChild("point").position = posisi;
			sq.Insert(.1f*i+.5f, pack[i].transform.FindChild("point").DOMove(tujuan,.4f).SetEase(Ease.OutQuad));
		}

		for (int i = 0; i < diagonal.Length; i++)
		{
			
			Vector3 scale = diagonal[i].transform.localScale;
			scale.x = 7f;
			diagonal[i].transform.localScale = scale;
			sq.Insert(i * .15f, diagonal[i].transform.DOScale(new Vector3(0f, scale.y, scale.z), .65f).SetEase(Ease.OutQuad));
		}
		
		// The collider clears after the last pack: with four packs this is 0.1 × 3 + 1 = 1.3 s,
		// while the last pack's tweens run from 0.8 s to 1.2 s.
		Invoke("unable", .1f*(pack.Length-1) + 1);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void unable(){
		Init.wallCollider.enabled = false;
	}

	public void setting(){
		Init.wallCollider.enabled = true;
		// The settings panel slides to y = 0 to open and to y = 7 to close; the collider stays on
		// until the move completes.
		settingObj.transform.DOMoveY(0,.5f).OnComplete(unable);
	}
	public void menu(){
		Init.wallCollider.enabled = true;
		settingObj.transform.DOMoveY(7,.5f).OnComplete(unable);
	}
    void playBuka()
    {
        // The int overload of Random.Range excludes its maximum, so this yields 0 or 1 and each
        // transition sound has an even chance; playTutup makes the same choice.
        if (Random.Range(0, 2) == 0)
        {
            Sound.getAudioByID(Sound.SFX_ID.TRANS1).Play();
        }
        else {
            Sound.getAudioByID(Sound.SFX_ID.TRANS2).Play();
        }
    }
    void playTutup()
    {
        if (Random.Range(0, 2) == 0) { Sound.getAudioByID(Sound.SFX_ID.TRANS1).Play(); }
        else { Sound.getAudioByID(Sound.SFX_ID.TRANS2).Play(); }
    }
}
