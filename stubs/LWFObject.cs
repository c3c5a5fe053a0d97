// Stand-in for GREE's LWF (Flash-animation renderer), not rebuilt: Load fetches the animation data through
// the loader that was set, and draws nothing.
using System;
using UnityEngine;

public class LWFObject : MonoBehaviour
{
	Func<string, byte[]> dataLoader;

	public void SetLoader (Func<string, byte[]> lwfDataLoader, Func<string, Texture2D> textureLoader, Func<string, object> callback)
	{
		dataLoader = lwfDataLoader;
	}

	public bool Load (string path, string texturePrefix, string fontPrefix, float zOffset, float zRate, int renderQueueOffset,
		Camera camera, object cameraObject, bool autoUpdate, bool useAdditionalColor, object handler, object a, object b,
		object c, object d, object e, string shaderName)
	{
		byte[] data = dataLoader == null ? null : dataLoader (path);
		Debug.Log ("LWF: " + path + (data == null ? " not found" : " loaded, " + data.Length + " bytes"));
		return data != null;
	}
}
