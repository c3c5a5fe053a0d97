/*
 * Starts play in game scenes and runs a level-code test screen in other scenes. In a playable
 * scene, Awake either plays the stored pack level at once or, in free mode, waits for a tap when
 * "newlevel" is set, and then draws random levels from bought packs with a time limit that grows
 * every ten levels. Disabling the component in Awake stops Start and Update from running, so
 * Update only serves that wait. In the test screen, a typed code is played, and the PlayerPrefs
 * keys "reload", "replay" and "wind" carry it across scene reloads.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class PilihMode : MonoBehaviour
{

    [SerializeField]
    private Core_Game core;

    [SerializeField]
    private InputField text;

    [SerializeField]
    private Button reload, replay, play, cwButton, ccwButton;

    [SerializeField]
    private bool playable;

    /// <summary>
    /// Indexed by pack index, so a pack index above 5 throws.
    /// </summary>
    private string[] packName = { "Basic", "Reverse", "Wall", "Bridge", "Cross", "Vacuum" };


    [SerializeField]
    private GameObject[] disableOnFree;

    /// <summary>
    /// Static, so it survives scene loads; PilihLevel clears it before starting a level.
    /// </summary>
    public static bool isFreeMode;

    private string lastLevelCode;

    [SerializeField]
    private TextMesh textPack;

    /// <summary>
    /// Slots 0–9 not yet drawn in the current block of ten; refilled when empty.
    /// </summary>
    private ArrayList listBelum;

    [SerializeField] private GameObject tutAtt;

    // Use this for initialization
    void Awake()
    {
        // Counted on every load of a playable scene, including reloads.
        if (playable)
        {
            AdsOrbManager.instance.AddCount();
        }

        if (playable)
        {
            if (isFreeMode)
            {
                listBelum = new ArrayList();
                core.lvl = 0;
                foreach (GameObject ob in disableOnFree)
                {
                    ob.SetActive(false);
                }
                // Shows the attention panel and closes the board; Update starts the first level on
                // the next tap.
                if (PlayerPrefs.HasKey("newlevel"))
                {
                    core.setTutup();
                    tutAtt.SetActive(true);
                }
                else
                {
                    playMode();
                    this.enabled = false;
                }
            }
            else
            {
                playMode();
                this.enabled = false;
            }
        }
    }

    public void replayLast()
    {
        // Replays the last free-mode code with the wind Core_Game currently holds.
        core.PlayMode(lastLevelCode, core.Wind);
    }

    public void playMode()
    {
        if (isFreeMode)
        {
            // lvl counts free-mode levels played; Awake resets it, so the first level is 1.
            core.lvl++;
            int[] boughtList = Init.getBoughtList();
            // When lvl % 10 is 6–9 the pack is a random bought one, otherwise it is the first
            // bought pack. For example, lvl 7 is random and lvl 12 uses entry 0.
            int p = (core.lvl % 10) > 5 ? Random.Range(0, boughtList.Length) : 0;
            XmlNode d = Init.node.SelectNodes("pack")[boughtList[p]];
            XmlNodeList list = d.SelectNodes("level");
            if (listBelum.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    listBelum.Add(i);
                }
            }

            // The tier is lvl/10 capped at 4, and the level index is tier*10 + slot. For example,
            // lvl 23 with slot 7 plays level 27, so a chosen pack needs 50 levels once the tier
            // reaches 4.
            int lvlCount = (core.lvl / 10);
            lvlCount = (lvlCount < 5? lvlCount : 4);
            int rand = Random.Range(0, listBelum.Count);
            int realRand = lvlCount * 10 + (int)listBelum[rand];
            print(realRand + "-" + listBelum[rand]);
            listBelum.RemoveAt(rand);

            lastLevelCode = list[realRand].InnerText;

            // The limit is 10*(tier+1): 10 at tier 0, up to 50 at tier 4.
            core.time_TIME_RUSH = 10 * (lvlCount + 1);
            textPack.text = packName[boughtList[p]].ToUpper();
            core.PlayMode(lastLevelCode, int.Parse(d.SelectSingleNode("wind").InnerText));
        }
        else
        {
            // In story mode a level past the pack's end moves on to level 0 of the next pack and
            // recurses. This ends because pack only grows, and once past the last pack the
            // PilihPack scene loads.
            if (PlayerPrefs.GetInt("pack", 0) < Init.node.SelectNodes("pack").Count)
            {
                if (PlayerPrefs.GetInt("level", 0) < Init.node.SelectNodes("pack")[PlayerPrefs.GetInt("pack", 0)].SelectNodes("level").Count)
                {
                    core.PlayMode(Init.node.SelectNodes("pack")[PlayerPrefs.GetInt("pack", 0)].SelectNodes("level")[PlayerPrefs.GetInt("level", 0)].InnerText,
                    int.Parse(Init.node.SelectNodes("pack")[PlayerPrefs.GetInt("pack", 0)].SelectSingleNode("wind").InnerText));
                }
                else
                {
                    PlayerPrefs.SetInt("level", 0);
                    PlayerPrefs.SetInt("pack", PlayerPrefs.GetInt("pack", 0) + 1);

                    playMode();
                }
            }
            else
            {
                Application.LoadLevel("PilihPack");
            }
        }
    }

    /// <summary>
    /// Recomputes the same limit as playMode without advancing lvl.
    /// </summary>
    public void resetTime()
    {
        int lvlCount = (core.lvl / 10);
        lvlCount = (lvlCount < 5 ? lvlCount : 4);
        core.time_TIME_RUSH = 10 * (lvlCount + 1);
    }

    // Use this for initialization
    void Start()
    {
        // The free-mode wait handles itself, so the test-screen UI is left untouched.
        if (PlayerPrefs.HasKey("newlevel"))
        {
           
            return;
        }

        // Back from Reload: puts the saved code into the field in edit mode, and deletes the key
        // so it only applies once.
        if (PlayerPrefs.HasKey("reload"))
        {
            text.text = PlayerPrefs.GetString("reload");
            PlayerPrefs.DeleteKey("reload");
            text.gameObject.SetActive(true);
            cwButton.gameObject.SetActive(false);
            ccwButton.gameObject.SetActive(false);
            reload.gameObject.SetActive(false);
            replay.gameObject.SetActive(false);
            play.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.HasKey("replay"))
        {
            text.text = PlayerPrefs.GetString("replay");
            PlayerPrefs.SetString("reload", text.text);
            text.gameObject.SetActive(false);
            cwButton.gameObject.SetActive(true);
            ccwButton.gameObject.SetActive(true);
            reload.gameObject.SetActive(true);
            replay.gameObject.SetActive(true);
            play.gameObject.SetActive(false);
            core.PlayMode(PlayerPrefs.GetString("replay"), PlayerPrefs.GetInt("wind", 0));
            PlayerPrefs.DeleteKey("replay");
        }
        else
        {
            text.gameObject.SetActive(true);
            cwButton.gameObject.SetActive(false);
            ccwButton.gameObject.SetActive(false);
            reload.gameObject.SetActive(false);
            replay.gameObject.SetActive(false);
            play.gameObject.SetActive(true);
        }
    }

    void Update()
    {
        // The first click after the free-mode wait starts play and disables the component. The key
        // itself is not deleted here.
        if (PlayerPrefs.HasKey("newlevel") && Input.GetMouseButtonDown(0))
        {
            playMode();
            tutAtt.SetActive(false);
            this.enabled = false;
            Sound._bgm.playBGMTimeAttack();
        }
    }

    /// <summary>
    /// Switches to play controls, plays the typed code with the saved wind, and saves the code for
    /// Reload.
    /// </summary>
    public void Play()
    {
        text.gameObject.SetActive(false);
        reload.gameObject.SetActive(true);
        replay.gameObject.SetActive(true);

        cwButton.gameObject.SetActive(true);
        ccwButton.gameObject.SetActive(true);

        play.gameObject.SetActive(false);

        core.PlayMode(text.text, PlayerPrefs.GetInt("wind", 0));

        PlayerPrefs.SetString("reload", text.text);
    }

    /// <summary>
    /// Reloading with "replay" set sends Start down its replay branch.
    /// </summary>
    public void Replay()
    {
        PlayerPrefs.DeleteKey("reload");
        PlayerPrefs.SetString("replay", text.text);
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Reload()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Saved wind 0 is reused by Play and by replays after a reload; ccw saves 1.
    /// </summary>
    public void cw()
    {
        PlayerPrefs.SetInt("wind", 0);
        core.setWind(0);
    }

    public void ccw()
    {
        PlayerPrefs.SetInt("wind", 1);
        core.setWind(1);
    }

    public bool playmode
    {
        get { return playable; }
    }
}
