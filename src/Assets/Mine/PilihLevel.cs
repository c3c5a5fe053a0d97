/*
 * A menu tile that stands either for a level pack or for one level of the stored pack, depending
 * on the pack flag. Start paints the "kupat" sprite from Init data: an unbought pack shows the
 * locked sprite and its gem price, a bought pack shows a colour for its worst score and a count of
 * cleared levels, and a level tile shows the colour of its own score. A click opens a bought pack,
 * slides out the Buy panel of an unbought one, or starts a level. The choice is saved to
 * PlayerPrefs and a scene is loaded two seconds later.
 */
using DG.Tweening;
using UnityEngine;

public class PilihLevel : MonoBehaviour
{
    [SerializeField]
    private bool pack;
    [SerializeField]
    public int index;
    [SerializeField]
    private Color[] sp;

    [SerializeField]
    private Sprite[] spritePack;

    /// <summary>
    /// Shared by every tile: the Buy panel currently slid out, so opening another pack's panel can
    /// send the previous one back.
    /// </summary>
    private static Transform buyActived;

    // Use this for initialization
    void Start()
    {
        if (pack)
        {
            if (!Init.buyedPack[index])
            {
                transform.FindChild("kupat").GetComponent<SpriteRenderer>().sprite = spritePack[0];
                transform.FindChild("point").GetComponent<TextMesh>().text = "0/50";
                transform.FindChild("Buy").FindChild("Price").GetComponent<TextMesh>().text = Init.node.SelectNodes("pack")[index].SelectSingleNode("gem").InnerText;
            }
            else
            {
                // sc starts at 2 and only falls: any 0 score makes it 0, otherwise any 1 makes it
                // 1, and at counts scores above 0. For example, scores {2,1,2} give sc 1 and at 3.
                // sc indexes sp, so sp needs at least three colours.
                int sc = 2;
                int at = 0;
                for (int a = 0; a < Init.score[index].Length; a++)
                {
                    if (Init.score[index][a] == 0)
                    {
                        sc = 0;
                    }
                    else if (Init.score[index][a] == 1 && sc == 2)
                    {
                        sc = 1;
                    }

                    if (Init.score[index][a] > 0)
                    {
                        at++;
                    }
                }
                transform.FindChild("kupat").GetComponent<SpriteRenderer>().color = sp[sc];
                transform.FindChild("point").GetComponent<TextMesh>().text = at.ToString() + "/50";
            }
        }
        else
        {
            // A level tile whose index is past the level count of the pack stored under "pack"
            // (default 0) removes itself.
            if (index >= Init.node.SelectNodes("pack")[PlayerPrefs.GetInt("pack", 0)].SelectNodes("level").Count)
            {
                Destroy(gameObject);
            }
            else
            {
                // The saved score is used directly as an index into sp, so every score value must
                // be a valid sp index.
                transform.FindChild("kupat").GetComponent<SpriteRenderer>().color = sp[Init.score[PlayerPrefs.GetInt("pack", 0)][index]];
            }
        }
    }

    void OnMouseUp()
    {
        // OverlapPoint returns a single collider, so the click is dropped unless this tile's
        // collider is the one under the pointer on release.
        if (Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)) != GetComponent<Collider2D>())
        {
            return;
        }

        Sound.getAudioByID(Sound.SFX_ID.NEXT).Play();

        if (pack)
        {
            if (Init.buyedPack[index])
            {
                Init.wallCollider.enabled = true;

                // Only the delayed shrink is placed in this sequence, at 0.4, after the 0.3
                // grow-and-turn tweens below have finished; the other tweens start at once on
                // their own.
                Sequence mySequence = DOTween.Sequence();

                transform.FindChild("kupat_bolong").gameObject.SetActive(true);

                transform.FindChild("kupat_bolong").DOScale(new Vector3(0.2f, 0.2f, transform.FindChild("kupat_bolong").localScale.z), 0.3f).SetEase(Ease.OutQuad);
                Vector3 rot = transform.FindChild("kupat_bolong").rotation.eulerAngles;
                rot.z += 90;
                transform.FindChild("kupat_bolong").DORotate(rot, 0.3f).SetEase(Ease.OutQuad);

                mySequence.Insert(0.4f, transform.FindChild("kupat_bolong").DOScale(new Vector3(0f, 0f, transform.FindChild("kupat_bolong").localScale.z), 0.3f).SetEase(Ease.InBack));

                transform.FindChild("kupat").DOScale(new Vector3(0.4f, 0.4f, transform.FindChild("kupat").localScale.z), 0.3f).SetEase(Ease.OutQuad);
                rot = transform.FindChild("kupat").rotation.eulerAngles;
                rot.z += 90;
                transform.FindChild("kupat").DORotate(rot, 0.3f).SetEase(Ease.OutQuad);


                transform.FindChild("kupat").GetComponent<SpriteRenderer>().DOFade(0f, 0.3f).SetEase(Ease.OutQuad);

                // The stored pack index is what level tiles, PindahLevel and PilihMode.playMode
                // read in the next scenes.
                PlayerPrefs.SetInt("pack", index);
                Camera.main.GetComponent<MenuAnim>().animTutup();
                // Invoke finds the method by its string name, so renaming PindahScenePack silently
                // stops the scene change; the two-second delay leaves time for animTutup.
                Invoke("PindahScenePack", 2f);
            }
            else
            {
                if (buyActived != null)
                {
                    // The previous panel is moved to the x this tile's panel has before it slides
                    // to 0.8. If the same tile is clicked twice, that panel is moved to its own
                    // current x and then again to 0.8.
                    float ori = transform.FindChild("Buy").position.x;
                    buyActived.DOMoveX(ori, 0.3f);
                }
                buyActived = transform.FindChild("Buy");
                buyActived.DOMoveX(0.8f, 0.3f);
            }
        }
        else
        {
            Init.wallCollider.enabled = true;

            // "newlevel" is checked by PilihMode to decide whether to wait for a tap; clearing
            // isFreeMode makes it play the stored pack and level.
            PlayerPrefs.SetInt("newlevel", 1);

            Camera.main.GetComponent<LevelAnim>().animTutup();
            PlayerPrefs.SetInt("level", index);
            PilihMode.isFreeMode = false;
            Invoke("pindahSceneLevel", 2f);
        }
    }

    private void pindahSceneLevel()
    {
        Application.LoadLevel("InGame");
    }

    private void PindahScenePack()
    {
        Application.LoadLevel("PilihLevel");
    }

    /// <summary>
    /// Shows the bought sprite and a zero count; it does not touch Init.buyedPack or the colour.
    /// </summary>
    public void purchased()
    {
        transform.FindChild("kupat").GetComponent<SpriteRenderer>().sprite = spritePack[1];
        transform.FindChild("point").GetComponent<TextMesh>().text = "0/50";
    }
}
