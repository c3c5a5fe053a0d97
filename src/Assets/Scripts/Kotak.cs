/*
 * Handles pointer input for one grid cell and reports it to core. Pressing on a cell with tipe 1
 * to 3 selects it. While the button is held, cells with tipe 0 or above 3 report when the pointer
 * enters and leaves them. On release, core hears about the drop either on the cell under the
 * pointer or on the selected cell. Every cell runs this each frame while core.InputEnable is true
 * and hit-tests the pointer on its own.
 */
using UnityEngine;

public class Kotak : MonoBehaviour
{
	public int tipe = 0; // 1 kalo sirkel, 2 kalo kotak, 3 kalo segitiga, 0 kalo halangan
	public int indexI;
	public int indexJ;
	public Core_Game core;

	public int lewat;
	
	bool isOvered;
	bool isSelected;
	Vector3 pos;
	// Use this for initialization
	void Start () 
	{
		isOvered = isSelected = false;
		pos = transform.position;
		lewat = 0;
	}

	void x()
	{
	}

	public void StopMagnitude()
	{
		transform.position = pos;
		CancelInvoke ("x");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (core.InputEnable)
		{
			if (Input.GetMouseButtonUp (0)) {
				// If the pointer hits nothing, the selected cell still receives releaseOnMe, so a
				// drag never ends silently.
				Collider2D co = Physics2D.OverlapPoint (Camera.main.ScreenToWorldPoint (Input.mousePosition));
				if (co) {
					if (co.gameObject == gameObject) {
						core.releaseOnMe (gameObject);
					}
				} else if (isSelected)
					core.releaseOnMe (gameObject);
				// Flags reset on every release, whether or not this cell took part.
				isOvered = isSelected = false;
			} else if (Input.GetMouseButtonDown (0)) {
				Collider2D co = Physics2D.OverlapPoint (Camera.main.ScreenToWorldPoint (Input.mousePosition));
				if (co) { 
					if (tipe > 0 && tipe < 4  && co.gameObject == gameObject) { 
						core.SelectMe (gameObject); 
						// Repeats an empty method every 0.1 s until StopMagnitude cancels it and
						// snaps the cell back to its starting position.
						InvokeRepeating ("x", 0, 0.1f);
						isSelected = true;
					}
				}
			} else if (Input.GetMouseButton (0)) {
				if (tipe == 0 || tipe > 3) {
					Collider2D co = Physics2D.OverlapPoint (Camera.main.ScreenToWorldPoint (Input.mousePosition));
					if (co) {
						if (co.gameObject == gameObject) {
							// A selected cell never reports hovering over itself, and entering is
							// reported only once until the pointer leaves.
							if (!isOvered && !isSelected) {
								core.OverMe (gameObject);
								isOvered = true;
							}
						} else if (isOvered) {
							core.UnOverMe (gameObject);
							isOvered = false;
						}
					} else if (isOvered) {
						core.UnOverMe (gameObject);
						isOvered = false;
					}
				}			
			}
		}
	}
	

	
}
