// Stands in for the NGUI UI library: its helpers (NGUITools) and its legacy Localization.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	// A copy of the prefab under the parent, at its origin, unrotated, unscaled, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	// The first T on the object itself or on one of its parents.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	// Widgets are not drawn, so there is nothing to rebuild.
	public static void MarkParentAsChanged(GameObject go) { }

	// The first camera that sees the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera c in Camera.allCameras) if ((c.cullingMask & (1 << layer)) != 0) return c;
		return null;
	}
}

public class Localization
{
	public static readonly Localization instance = new Localization();

	public string currentLanguage = "";
}
