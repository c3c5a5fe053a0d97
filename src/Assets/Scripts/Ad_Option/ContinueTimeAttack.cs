/*
 * Buka slides this time-attack continue prompt into view. Clicking a collider named yes or no
 * slides it away, and then the run either continues for 30 gems or ends.
 */
using UnityEngine;
using DG.Tweening;

public class ContinueTimeAttack : MonoBehaviour {
	[SerializeField]
	Core_Game	core;

	public void Buka () {
		transform.DOLocalMoveY(0f, 0.5f);
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Collider2D cek	=	Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			if (cek != null) {
				if (cek.name == "yes") {
					transform.DOLocalMoveY(7f, 0.5f).OnComplete(yes);
				} else if (cek.name == "no") {
					transform.DOLocalMoveY(7f, 0.5f).OnComplete(no);
				}
			}
		}
	}

	void yes () {
		Init.GEM -= 30;
		core.TimeAttackContinue();
	}
	void no () {
		core.TimeAttackEnd();
	}
}
