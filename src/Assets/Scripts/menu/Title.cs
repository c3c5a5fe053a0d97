/*
 * The title screen. Start slides four child sprites in from off-screen and grows the title, while
 * Update keeps them drifting sideways. checkInternet pings a host; on a fast reply connectGoogle
 * tries Google Play for up to about 5 s, and otherwise the tap prompt appears at once. When
 * isReady is set, the next release plays a sound, enables Init.wallCollider, slides child "5" to
 * the centre and loads PilihPack.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Title : MonoBehaviour
{
	private bool isReady;
	[SerializeField] private GameObject tapContr;

	private void Awake ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{
		Sequence seq = DOTween.Sequence ();

		// Each child's scene position is saved as the tween target before the child is moved to
		// its off-screen start point.
		Vector3 pos = transform.FindChild ("1").position;
		transform.FindChild ("1").position = new Vector3 (7.86f, -4.47f, pos.z);
		seq.Insert (0.2f, transform.FindChild ("1").DOMove (pos, 1.5f)
			.SetEase (Ease.OutExpo));
		pos = transform.FindChild ("2").position;
		transform.FindChild ("2").position = new Vector3 (5.21f, -8.23f, pos.z);
		seq.Insert (0.3f, transform.FindChild ("2").DOMove (pos, 1.5f)
			.SetEase (Ease.OutExpo));
		pos = transform.FindChild ("3").position;
		transform.FindChild ("3").position = new Vector3 (-8.47f, -6.28f, pos.z);
		// Children 3 and 4 tween outside the sequence, over 3 s, starting at once.
		transform.FindChild ("3").DOMove (pos, 3f)
			.SetEase (Ease.OutExpo);
		pos = transform.FindChild ("4").position;
		transform.FindChild ("4").position = new Vector3 (-6.01f, -9.54f, pos.z);
		transform.FindChild ("4").DOMove (pos, 3f)
			.SetEase (Ease.OutExpo);
				
		Vector3 scale = transform.FindChild ("title").localScale;
		// The title starts flat on Y and expands to 0.4 after 0.7 s.
		scale.y = 0;
		transform.FindChild ("title").localScale = scale;
		seq.Insert (0.7f, transform.FindChild ("title").DOScaleY (0.4f, 0.5f)
			.SetEase (Ease.OutExpo));

		isReady = false;
		StartCoroutine (checkInternet ());
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp (0) && isReady) {
			// Cleared first so that taps during the 0.2 s slide cannot start another transition.
			isReady = false;
			Sound.getAudioByID (Sound.SFX_ID.TRANS1).Play ();
			Init.wallCollider.enabled = true;
			transform.FindChild ("5").DOMove (new Vector3 (0, 0, transform.FindChild ("5").position.z), 0.2f)
				.SetEase (Ease.Linear).
			OnComplete (kupatsapu);
		}
		transform.FindChild ("1").Translate (new Vector3 (-0.1f, 0, 0) * Time.deltaTime, Space.Self);
		transform.FindChild ("2").Translate (new Vector3 (0.1f, 0, 0) * Time.deltaTime, Space.Self);
		transform.FindChild ("3").Translate (new Vector3 (0.05f, 0, 0) * Time.deltaTime, Space.Self);
		transform.FindChild ("4").Translate (new Vector3 (-0.05f, 0, 0) * Time.deltaTime, Space.Self);
	}

	private void kupatsapu ()
	{
		Application.LoadLevel ("PilihPack");
	}

	IEnumerator checkInternet ()
	{
		Ping ping = new Ping ("74.125.224.72"); //cek internet
		float time1 = Time.time;
		while (!ping.isDone) {
			float time2 = Time.time - time1;
			// After 10 s with no reply, the player may continue without a connection.
			if (time2 > 10) {
				tapContr.SetActive (true);
				isReady = true;
				yield break;
			}
			yield return null;
		}
		// Only a reply under 1000 ms counts as online.
		if (ping.time >= 0 && ping.time < 1000) {
			isReady = false;
			StartCoroutine (connectGoogle ());
		} else {
			tapContr.SetActive (true);
			isReady = true;
		}
	}

	IEnumerator connectGoogle ()
	{
		SA_Singleton<GooglePlayConnection>.instance.connect ();
		int loop = 0;
		// Polls every 0.1 s at most 50 times, about 5 s, then enables the tap whatever the
		// connection state.
		while (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTING && loop < 50) {
			loop++;
			yield return new WaitForSeconds (0.1f);
		}
		isReady = true;
		tapContr.SetActive (true);
	}
}
