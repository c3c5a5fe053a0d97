/*
 * An LWF object that installs a Resources-based loader and then loads a bundled animation.
 * setLoader runs before Load, so data and texture requests go through Resources.
 */
using UnityEngine;

public class Simple : LWFObject
{

	void Start ()
	{
		setLoader ();
		Load ("gree_logo.lwfdata/gree_logo.bytes", "gree_logo.lwfdata/", string.Empty, 0.0f, 1f, 0, null, null, true, false, null, null, null, null, null, null, "LWF");
	}

	private void setLoader ()
	{
		// Each delegate returns null when Resources.Load finds no asset of the expected type,
		// because "as" yields null on a type mismatch.
		SetLoader (delegate(string name) {
			TextAsset data = Resources.Load (name) as TextAsset;
			if (data == null) {
				return null;
			}
			return data.bytes;
		}, delegate(string name) {
			Texture2D tex = Resources.Load (name) as Texture2D;
			if (tex == null) {
				return null;
			}
			return tex;
		}, null);
	}
}
