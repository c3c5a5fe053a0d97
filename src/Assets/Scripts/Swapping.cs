/*
 * A persistent swipe detector that turns a mouse press and release into a direction. Callers read
 * arah, which hands out each direction once and then clears it.
 */
using UnityEngine;

public class Swapping : MonoBehaviour
{
	public static Swapping swap;

	public enum TipeSwap { 
		none, up, down, left, right 
	}

	private float timeSwap;
	private Vector3 posisi;
	private TipeSwap tipeSwap;

	void Awake ()
	{
		// The singleton is found by object name: the first instance renames itself, so later
		// copies find it and destroy themselves.
		if (GameObject.Find ("swapGameObject") == null) {
			name = "swapGameObject";
			swap = this;
			DontDestroyOnLoad (gameObject);
			timeSwap = -0.5f;
		} else
			Destroy (gameObject);
	}

	void Update ()
	{
		// timeSwap is both timer and state. Values in [-0.5, 0) mean idle and clear any pending
		// swipe. After a release it is set to -1 and counts up, so an unread direction lasts about
		// 0.5 s.
		if (timeSwap < 0 && timeSwap >= -0.5f) {
			tipeSwap = TipeSwap.none;
		} else {
			timeSwap += Time.deltaTime;
		}
		if (Input.GetMouseButtonDown (0)) {
			timeSwap = 0;
			posisi = Input.mousePosition;
		} else if (Input.GetMouseButtonUp (0)) {
			Vector3 posisi2 = Input.mousePosition;
			// A swipe needs release within 0.4 s and more than 50 pixels of travel. For example,
			// (0,0) to (40,-60) is about 72 px and |dy| > |dx| with dy < 0, so the direction is
			// down.
			if (timeSwap < 0.4f && Vector3.Distance (posisi2, posisi) > 50) {
				float distX = posisi2.x - posisi.x;
				float distY = posisi2.y - posisi.y;
				if (Mathf.Abs (distX) > Mathf.Abs (distY)) {
					if (distX > 0) {
						tipeSwap = TipeSwap.right;
					} else {
						tipeSwap = TipeSwap.left;
					}
				} else {
					if (distY > 0) {
						tipeSwap = TipeSwap.up;
					} else {
						tipeSwap = TipeSwap.down;
					}
				}
			} else {
				tipeSwap = TipeSwap.none;
			}
			timeSwap = -1;
		}
	}

	public TipeSwap arah {
		get {
			TipeSwap ret = tipeSwap;
			tipeSwap = TipeSwap.none;
			// Handing out a direction puts the timer straight back into the idle range.
			if (ret != TipeSwap.none)
				timeSwap = -0.5f;
			return ret;
		}
	}

}
