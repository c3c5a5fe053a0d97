/*
 * Pages a level-select screen whose sections (bagian) hold rows of PilihLevel tiles. Paging slides
 * every section so that section idCenter lands where section 0 stood at Start. Awake hides tiles
 * past the stored pack's level count and dims the next button for short packs. Update turns clicks
 * on next, prev or this object (back), or Swapping's swipe direction, into doNext or doPrev. Those
 * shift idCenter, dim the button at either end and move the sections.
 */
using DG.Tweening;
using UnityEngine;

public class PindahLevel : MonoBehaviour
{

    [SerializeField]
    private GameObject[] bagian;

    [SerializeField]
    private GameObject next, prev;
    private Vector3 posCenter;

    public int idCenter;

    void Awake()
    {
        for (int i = 0; i < bagian.Length; i++)
        {
            for (int x = 0; x < bagian[i].transform.childCount; x++)
            {
                Transform x1 = bagian[i].transform.GetChild(x);
                for (int y = 0; y < x1.childCount; y++)
                {
                    // Tiles sit two levels below each section, and every grandchild must carry
                    // PilihLevel or this throws.
                    if (x1.GetChild(y).GetComponent<PilihLevel>().index >= Init.node.SelectNodes("pack")[PlayerPrefs.GetInt("pack", 0)].SelectNodes("level").Count)
                    {
                        x1.GetChild(y).gameObject.SetActive(false);
                    }
                }
            }
        }
        // With 25 or fewer levels the next button starts dimmed with its collider off, and the
        // left-swipe check below also reads that collider, so paging forward is blocked both ways.
        if (Init.node.SelectNodes("pack")[PlayerPrefs.GetInt("pack", 0)].SelectNodes("level").Count <= 25)
        {
            Color hm = next.GetComponent<SpriteRenderer>().color;
            hm.a = 0.5f;
            next.GetComponent<SpriteRenderer>().color = hm;
            next.GetComponent<Collider2D>().enabled = false;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Captured before any move, this is the x every target section is brought to.
        posCenter = bagian[0].transform.position;
        idCenter = 0;
    }

    void FixedUpdate()
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            if (col != null)
            {
                if (col.gameObject == next)
                {
                    Sequence modeScale = DOTween.Sequence();
                    modeScale.Insert(0f, col.transform.DOScale(0.2f, 0.15f).SetEase(Ease.InCubic));
                    modeScale.Insert(0.2f, col.transform.DOScale(0.4f, 0.15f).SetEase(Ease.OutCubic));
                    Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
                    doNext();
                }
                else if (col.gameObject == prev)
                {
                    Sequence modeScale = DOTween.Sequence();
                    // Scaling through negative values keeps prev mirrored while it pulses.
                    modeScale.Insert(0f, col.transform.DOScale(-0.2f, 0.15f).SetEase(Ease.InCubic));
                    modeScale.Insert(0.2f, col.transform.DOScale(-0.4f, 0.15f).SetEase(Ease.OutCubic));
                    Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();
                    doPrev();
                }
                else if (col.gameObject == transform.gameObject)
                {
                    Sequence modeScale = DOTween.Sequence();
                    modeScale.Insert(0f, col.transform.DOScale(0.2f, 0.15f).SetEase(Ease.InCubic));
                    modeScale.Insert(0.2f, col.transform.DOScale(0.4f, 0.15f).SetEase(Ease.OutCubic));
                    Sound.getAudioByID(Sound.SFX_ID.BACK).Play();
                    Camera.main.GetComponent<LevelAnim>().animBalik();
                }
            }
        }
        else if (GameObject.Find("wallCollider").GetComponent<Collider2D>().enabled == false)
        {
            Swapping.TipeSwap data = Swapping.swap.arah;
            if (data == Swapping.TipeSwap.left)
            {
                print("seseaq-" + GameObject.Find("wallCollider").GetComponent<Collider2D>().enabled);
                // A left swipe also needs next's collider on, which stays off for short packs; a
                // right swipe checks only idCenter.
                if (idCenter < bagian.Length - 1 && next.GetComponent<Collider2D>().enabled)
                {
                    doNext();
                }
            }
            else if (data == Swapping.TipeSwap.right)
            {
                print("seseaq-" + GameObject.Find("wallCollider").GetComponent<Collider2D>().enabled);
                if (idCenter > 0)
                {
                    doPrev();
                }
            }
        }
    }

    private void doNext()
    {
        idCenter++;
        // No bound check here: callers keep idCenter in range through the dimmed button colliders
        // and the swipe checks.
        if (idCenter == bagian.Length - 1)
        {
            Color hm = next.GetComponent<SpriteRenderer>().color;
            hm.a = 0.5f;
            next.GetComponent<SpriteRenderer>().color = hm;
            next.GetComponent<Collider2D>().enabled = false;
        }

        Color lg = prev.GetComponent<SpriteRenderer>().color;
        lg.a = 1f;
        prev.GetComponent<SpriteRenderer>().color = lg;
        prev.GetComponent<Collider2D>().enabled = true;

        // The offset comes from the target section's current x. For example, with posCenter.x 0
        // and section 1 at 10, every section moves by -10.
        float posgo = posCenter.x - bagian[idCenter].transform.position.x;
        for (int i = 0; i < bagian.Length; i++)
        {
            iTween.MoveBy(bagian[i], iTween.Hash("x", posgo, "time", 0.5f, "EaseType", iTween.EaseType.easeOutQuad));
        }
    }

    private void doPrev()
    {
        idCenter--;
        if (idCenter == 0)
        {
            Color hm = prev.GetComponent<SpriteRenderer>().color;
            hm.a = 0.5f;
            prev.GetComponent<SpriteRenderer>().color = hm;
            prev.GetComponent<Collider2D>().enabled = false;
        }
        Color lg = next.GetComponent<SpriteRenderer>().color;
        lg.a = 1f;
        next.GetComponent<SpriteRenderer>().color = lg;
        next.GetComponent<Collider2D>().enabled = true;

        float posgo = posCenter.x - bagian[idCenter].transform.position.x;
        for (int i = 0; i < bagian.Length; i++)
        {
            iTween.MoveBy(bagian[i], iTween.Hash("x", posgo, "time", 0.5f, "EaseType", iTween.EaseType.easeOutQuad));
        }
    }
}
