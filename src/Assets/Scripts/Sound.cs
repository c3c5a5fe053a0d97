/*
 * One component serves two roles, chosen by the serialized BGM flag. The first BGM instance
 * becomes the persistent _bgm, owns two child AudioSources and crossfades between them in Update,
 * cycling through bgmClip; later BGM instances destroy themselves. Each non-BGM instance registers
 * its AudioSource in the static _sfx map under idSFX and keeps its parent alive across scenes.
 * Every volume is a captured maxSound times an integer setting stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sound : MonoBehaviour
{
	[SerializeField]
	private bool BGM;
	[SerializeField]
	private SFX_ID idSFX;
	public enum SFX_ID{
		TRANS1,TRANS2,STAGECLEAR,
		BACK,NEXT,FLOW1,FLOW2,FLOW3,FLOW4,
		WIND,WINDTAIL,STAR
	}
	public static Sound _bgm;
	private float maxSound;
	
	/// <summary>
	/// -1 means not yet read, so the getter loads PlayerPrefs once, defaulting to 1.
	/// </summary>
	private static int bgm_volume = -1;
	public static int BGM_VOLUME{
		get{
			if(bgm_volume < 0){
				bgm_volume = PlayerPrefs.GetInt("bgm_volume",1);
			}
			return bgm_volume;
		}
		set{
			bgm_volume = value;
			PlayerPrefs.SetInt("bgm_volume",value);
			// Only the current source is rescaled here; during a crossfade Update recomputes both
			// sources.
			_bgm.audioBGM[_bgm.currentSource].volume = value * _bgm.maxSound;
		}
	}
	private static int sfx_volume = -1;
	public static int SFX_VOLUME{
		get{
			if(sfx_volume < 0){
				sfx_volume = PlayerPrefs.GetInt("sfx_volume",1);
			}
			return sfx_volume;
		}
		set{
			sfx_volume = value;
			PlayerPrefs.SetInt("sfx_volume",value);
			// Each registered SFX source is rescaled by its own captured maxSound.
			foreach (var item in _sfx) {
				var aud = item.Value;		
				aud.volume = value * aud.GetComponent<Sound>().maxSound;
			}
		}
	}
	//ini yang digunakan untuk bgm
	private AudioSource[] audioBGM;
	private int currentSource;
	private int nextSource;
	[SerializeField] private AudioClip[] bgmClip;
	[SerializeField] private AudioClip bgmTimeAttack;
	private int currentClip;
	private int nextClip;
	private bool cross;
	private float fadeouttime = 6;
	//ini yang digunakan untuk sfx
	private static Dictionary<SFX_ID, AudioSource> _sfx = new Dictionary<SFX_ID, AudioSource> ();

	void Awake ()
	{
		if (BGM) {
			if (_bgm == null) {
				DontDestroyOnLoad (gameObject);
				_bgm = this;
				audioBGM = new AudioSource[2];
				audioBGM [0] = transform.GetChild (0).GetComponent<AudioSource> ();
				audioBGM [1] = transform.GetChild (1).GetComponent<AudioSource> ();
				currentClip = currentSource = 0;
				nextClip = nextSource = 1;
				audioBGM [0].volume = 1;
				audioBGM [1].volume = 0;
				audioBGM [0].clip = bgmClip [0];
				audioBGM [0].Play ();
				audioBGM [1].clip = bgmClip [1];
				audioBGM [1].Stop ();
				// maxSound is read after the volume was set to 1, so the BGM ceiling is 1 whatever
				// the inspector value is.
				maxSound = audioBGM [0].volume;
				audioBGM [0].volume = BGM_VOLUME * maxSound;
			} else
				Destroy (gameObject);
		} else if (_sfx.ContainsKey (idSFX)) {
			// A duplicate id destroys its whole parent object, so each id keeps the first source
			// registered.
			Destroy (transform.parent.gameObject);
		} else {
			maxSound = GetComponent<AudioSource> ().volume;
			DontDestroyOnLoad (transform.parent.gameObject);
			GetComponent<AudioSource> ().volume = SFX_VOLUME * maxSound;
			_sfx.Add (idSFX, GetComponent<AudioSource> ());
		}
	}

	public static AudioSource getAudioByID (SFX_ID id)
	{
		// Dictionary indexing throws KeyNotFoundException if no Sound with that id has run Awake.
		return _sfx [id];
	}

	void Update ()
	{
		if (BGM) {
			if (audioBGM [currentSource].clip != bgmTimeAttack) {
				// The crossfade start is tied to the source index, not the clip: source 0 starts
				// fading at 78 s, source 1 at 102 s.
				int time = (currentSource == 0) ? 78 : 102;
				if (audioBGM [currentSource].time >= time) {
					if (!cross) {
						audioBGM [nextSource].time = 0;
						audioBGM [nextSource].Play ();
						cross = true;
					}				
					// fadeouttime counts down from 6 s. For example, at 1.5 s in it is 4.5, so the
					// current source plays at 0.75 and the next at 0.25 of maxSound times
					// BGM_VOLUME.
					fadeouttime -= Time.deltaTime;
					if (fadeouttime > 0) {
						audioBGM [currentSource].volume = ((fadeouttime / 6) * maxSound) * BGM_VOLUME;
						audioBGM [nextSource].volume = ((1 - (fadeouttime / 6)) * maxSound) * BGM_VOLUME;
					}
				}
				// Once the next source has played 10 to 11 s, the roles swap: the old source
				// stops, the indices advance with wraparound (with three clips nextClip goes 1, 2,
				// 0), and the following clip is preloaded.
				if (audioBGM [nextSource].time >= 10 && audioBGM [nextSource].time <= 11) {
					cross = false;
					fadeouttime = 6;
					audioBGM [currentSource].Stop ();
					currentClip = nextClip;
					currentSource = nextSource;
					nextClip = (nextClip == bgmClip.Length - 1) ? 0 : nextClip + 1;
					nextSource = (nextSource == audioBGM.Length - 1) ? 0 : nextSource + 1;
					audioBGM [nextSource].clip = bgmClip [nextClip];
					audioBGM [currentSource].volume = maxSound * BGM_VOLUME;
					audioBGM [nextSource].volume = 0;
				}
			}
		}
	}

	public void playBGMTimeAttack ()
	{
		// The looping time-attack clip replaces the current clip, and Update skips the crossfade
		// while it plays.
		if (audioBGM [currentSource].clip != bgmTimeAttack) {
			audioBGM [currentSource].clip = bgmTimeAttack;
			audioBGM [currentSource].loop = true;      
			audioBGM [currentSource].Play ();
		}
	}

	public void playBGMBiasa ()
	{
		// Restores the clip for the current rotation index and turns looping off, so the timed
		// crossfade applies again.
		audioBGM [currentSource].clip = bgmClip [currentClip];
		audioBGM [currentSource].loop = false;      
		audioBGM [currentSource].Play ();
	}
}
