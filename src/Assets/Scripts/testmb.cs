/*
 * Crossfades two AudioSources while cycling through clips. When the current clip has under 5 s
 * left, the next source starts and the volumes trade linearly. When the time left reaches zero,
 * the current and next indices advance with wraparound.
 */
using UnityEngine;

public class testmb : MonoBehaviour
{
	[SerializeField]
	private AudioSource[] source;
	[SerializeField]
	private AudioClip[] clip;
	private int currentClip;
	private int currentSource;
	private int nextClip;
	private int nextSource;
	private float maxVolume;

	void Start ()
	{
		currentClip = currentSource = 0;
		nextClip = nextSource = 1;
		source [0].volume = 1;
		source [1].volume = 0;
		source [0].clip = clip [0];
		source [0].Play ();
		source [1].clip = clip [1];
		source [1].Stop ();
		maxVolume = source [0].volume;		
	}

	void Update ()
	{
		// sisa is the seconds left; a source that is not playing counts as 0, which triggers the
		// swap.
		float sisa = source [currentSource].isPlaying ? clip [currentClip].length - source [currentSource].time : 0;
		print (sisa);
		if (sisa < 5) {
			print ("se");
			if (sisa <= 0) {
				currentClip = nextClip;
				currentSource = nextSource;
				nextClip = (nextClip == clip.Length - 1) ? 0 : nextClip + 1;
				nextSource = (nextSource == source.Length - 1) ? 0 : nextSource + 1;
				source [nextSource].clip = clip [nextClip];
				source [currentSource].volume = maxVolume;
				source [nextSource].volume = 0;
			} else {
				if (!source [nextSource].isPlaying) {
					source [nextSource].Play ();		
				}
				// For example, 2.5 s left gives 0.5 of maxVolume to each source; the two always
				// sum to maxVolume.
				source [currentSource].volume = sisa * 0.2f * maxVolume;
				source [nextSource].volume = maxVolume - source [currentSource].volume;
			}
		}
	}
}
