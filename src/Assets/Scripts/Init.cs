/*
 * Runs one-time startup on the first Awake. It starts analytics, parses the level XML text asset
 * into a static root node, rebuilds per-level scores from PlayerPrefs, fills the per-pack bought
 * flags, sets up the store and keeps the wall collider alive across scenes. Scores are stored as
 * one string, with packs separated by tilde and levels by hyphen, and sized from the XML. Bought
 * flags are saved the same way whenever BuyPack spends gems.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;

public class Init : MonoBehaviour {
	[SerializeField] TextAsset lvlXML;
	public static XmlNode node;
	public static int[][] score;
	public static bool[] buyedPack;
	public static int gems;

	void Awake () {
		// node also acts as the initialised flag, so loading this scene again repeats none of
		// this.
		if(node == null){	
			SA_Singleton<AndroidGoogleAnalytics>.Instance.StartTracking();
			SA_Singleton<AndroidGoogleAnalytics>.Instance.gameObject.AddComponent<AnalyticsSender>();
			
			TextReader tr = new StringReader(lvlXML.text);
			XmlDocument doc = new XmlDocument();
			doc.Load(tr);
			// Later lookups treat FirstChild as the element that holds the pack entries, each with
			// level children and a gem cost.
			node = doc.FirstChild;
			
			LoadScore();
			
			LoadBuyedPack();
			StoreManager.InitStore();
			
			// A scene object named wallCollider must exist here; it is kept across loads so
			// LevelAnim can enable and disable it.
			wallCollider = GameObject.Find("wallCollider").GetComponent<Collider2D>();
			DontDestroyOnLoad(wallCollider.gameObject);
		}		
		
		// Removes only this component, on every copy; the GameObject stays.
		Destroy(this);
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public static int GEM
	{
		get
		{
			// Read and written through the gem key on every access, defaulting to 0.
			return PlayerPrefs.GetInt("gem",0);
		}
		set
		{
			PlayerPrefs.SetInt("gem",value);
		}
			
	}
	
	
	public static void SaveScore()
	{
		string str = string.Empty;
		for (int i = 0; i < score.Length; i++) 
		{
			int[] ar = score[i];
			string tmp = string.Empty;
			for (int j = 0; j < ar.Length; j++) 
			{
				tmp += ar[j].ToString()+"-";
			}
			// Drops the trailing hyphen, so {{3,1},{2}} becomes 3-1~2; an empty pack gives an
			// empty segment.
			str += tmp.Substring(0, (tmp.Length - 1) > 0 ? (tmp.Length - 1) : 0) + "~";
		}

		PlayerPrefs.SetString("score",str.Substring(0, str.Length - 1));
	}
	
	public static void LoadScore()
	{
		if (PlayerPrefs.HasKey ("score"))
		{
			string[] s = PlayerPrefs.GetString("score").Split('~');
			
			// Sizes come from the XML rather than the saved string, so extra saved packs or levels
			// are dropped and missing ones start at 0.
			score = new int[Init.node.SelectNodes("pack").Count][];
			
			for (int i = 0; i < score.Length; i++) 
			{
				if(i < s.Length)
				{
					string[] sA =  s[i].Split('-');
					int[] tmp = new int[Init.node.SelectNodes("pack")[i].SelectNodes("level").Count];				
					
					for (int j = 0; j < tmp.Length; j++) 
					{
						if(j < sA.Length)
							tmp[j] = int.Parse(sA[j]);
						else
							tmp[j] =0;
					}
					
					
					score[i] = tmp;
				}
				else
				{
					int[] tmp = new int[Init.node.SelectNodes("pack")[i].SelectNodes("level").Count];
					score[i] = tmp;
				}
			}
		}
		else
		{
			score = new int[Init.node.SelectNodes("pack").Count][];
			for (int i = 0; i < Init.node.SelectNodes("pack").Count; i++) 
			{
				int[] tmp = new int[Init.node.SelectNodes("pack")[i].SelectNodes("level").Count];
				score[i] = tmp;
			}
		}
	}
	
	public static void SaveBoughtPack()
	{
		string str = string.Empty;
		for (int i = 0; i < buyedPack.Length; i++) 
		{
			string tmp = buyedPack[i] ? "1" : "0";
			str += tmp+"~";
		}
		// Flags save as 1 or 0 joined by tilde, for example 1~0~1.
		PlayerPrefs.SetString("buyedPack",str.Substring(0, str.Length - 1));
	}
	
	public static void LoadBuyedPack()
	{
		XmlNodeList n = Init.node.SelectNodes("pack");
		buyedPack = new bool[n.Count];
		
		string[] s = PlayerPrefs.GetString("buyedPack",string.Empty).Split('~');
		
		for (int i = 0; i < buyedPack.Length; i++) 
		{
			XmlNode xmlnTmp = n[i].SelectSingleNode("gem");
			
			buyedPack[i] = true;	
				
		}
	}
	
	public static int[] getBoughtList()
	{
		ArrayList list = new ArrayList();
		for (int i = 0; i < buyedPack.Length; i++)
			if(buyedPack[i])
				list.Add(i);
		
		// Yields bought pack indices in ascending order.
		return (int[])(list.ToArray(typeof(int)));
	}
	
	public static bool BuyPack(int id)
	{
		// Cost comes from the pack's gem element; a missing or non-numeric value throws.
		int gemCost = int.Parse(Init.node.SelectNodes("pack")[id].SelectSingleNode("gem").InnerText);
		
		if(Init.GEM >= gemCost)
		{
			// GEM writes straight to PlayerPrefs, so the deduction is stored before SaveBoughtPack
			// runs; with too few gems nothing changes and false is returned.
			Init.GEM -= gemCost;
			buyedPack[id] = true;
			
			SaveBoughtPack();
			
			return true;
			
		}
		
		return false;
			
	}

	public static Collider2D wallCollider;
}
