/*
 * Draws a smoothed frame-rate label, keeps the first instance alive across scenes as fps, and caps
 * rendering at 60 frames per second.
 */
using UnityEngine;
public class FPSCD : MonoBehaviour
{
	float deltaTime = 0.0f;

	void Start () 
	{
		if(GameObject.Find("fps") == null)
		{
			DontDestroyOnLoad(gameObject);

			name = "fps";
			
			deltaTime = 0.0f;
			QualitySettings.vSyncCount = 0;  // VSync must be disabled
			Application.targetFrameRate = 60;
			print(Application.targetFrameRate);
		}else{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moves the average 10% toward each new frame time.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		float fps = 1.0f / deltaTime;
		GUI.Label(new Rect(5,5,25,20), fps.ToString("0"));
	}
}
