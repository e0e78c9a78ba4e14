/*
 * Static helpers for turning a screen point or a ray into a world hit point or GameObject,
 * stepping a 2D line into rounded points, and searching a transform's ancestors for a component.
 * Every raycast here reaches at most 2000 units. A miss gives Vector3.zero or null. The overloads
 * differ only in which camera builds the ray and whether a layer mask filters what can be hit.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Helper {

	//Methode zum raycasten auf bestimmten layer.
	public static Vector3 GetClickedWorldPoint(Vector2 v2GuiPoint, LayerMask lmHitLayer)
	{
		Ray ray = Camera.main.ScreenPointToRay(v2GuiPoint);
		RaycastHit hit;
		// Only colliders on layers included in lmHitLayer can be hit, and hit.point is in world
		// space.
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000f, lmHitLayer))
		{
			return hit.point;
		}
		return Vector3.zero;
	}
	
	//Methode zum raycasten auf bestimmte Kamera auf bestimmten layer.
	public static Vector3 GetClickedWorldPoint(Vector2 v2GuiPoint, Camera cam, LayerMask lmHitLayer)
	{
		Ray ray = cam.ScreenPointToRay(v2GuiPoint);
		RaycastHit hit;
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000f, lmHitLayer))
		{
			return hit.point;
		}
		return Vector3.zero;
	}
	
	public static Vector3 GetClickedWorldPoint(Vector2 v2GuiPoint)
	{
		Ray ray = Camera.main.ScreenPointToRay(v2GuiPoint);
		RaycastHit hit;
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000f))
		{
			return hit.point;
		}
		return Vector3.zero;
	}
	
	public static GameObject GetClickedGameObject(Vector2 v2GuiPoint)
	{
		Ray ray = Camera.main.ScreenPointToRay(v2GuiPoint);
		RaycastHit hit;
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000f))
		{
			return hit.collider.gameObject;
		}
		return null;
	}
	
	public static GameObject GetClickedGameObject(Vector2 v2GuiPoint, Camera cam)
	{
		Ray ray = cam.ScreenPointToRay(v2GuiPoint);
		RaycastHit hit;
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000f))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	public static GameObject GetClickedGameObject(Vector2 v2GuiPoint,LayerMask lmHitLayer, Camera cam = null)
	{
		// A null cam falls back to Camera.main, which lets callers combine a layer mask with the
		// default camera.
		if(cam == null)
		{
			cam = Camera.main;
		}
		Ray ray = cam.ScreenPointToRay(v2GuiPoint);
		RaycastHit hit;
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000f, lmHitLayer))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	public static GameObject GetGameObjectByRayCast(Vector3 Origin, Vector3 Dir)
	{
		// Dir need not be unit length, because Ray normalises its direction and the 2000 range is
		// measured in world units.
		Ray ray = new Ray(Origin, Dir);

		RaycastHit hit;
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000f))
		{
			return hit.collider.gameObject;
		}
		return null;
	}
	
	public static GameObject GetGameObjectByRayCast(Vector3 Origin, Vector3 Dir, LayerMask lmHitLayer)
	{
		Ray ray = new Ray(Origin, Dir);
		
		RaycastHit hit;
		if(Physics.Raycast(ray.origin, ray.direction, out hit, 2000f,lmHitLayer))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	public static Vector2[] Draw2DLine(Vector2 _v2From, Vector2 _v2To) {

		List<Vector2> v2Points = new List<Vector2>();

		// Steps along the longer axis one unit at a time, so consecutive points differ by at most
		// one in each coordinate. Example: (0,0) to (3,1) gives longestSide 3, increments 1 and
		// 0.333, and points (0,0), (1,0), (2,1); the end point itself is never added.
		float longestSide = Mathf.Max (Mathf.Abs(_v2To.x - _v2From.x), Mathf.Abs(_v2To.y - _v2From.y));
		// Truncation drops any fractional length. Identical endpoints give 0 here, so the loop
		// never runs and an empty array is returned even though the increments become NaN.
		int sideLengthInt = (int)longestSide;
		float incrementX = (_v2To.x - _v2From.x) / longestSide;
		float incrementY = (_v2To.y - _v2From.y) / longestSide;
		float currentX = _v2From.x;
		float currentY = _v2From.y;
		for(int i = 0; i < sideLengthInt; i++) {
			v2Points.Add(new Vector2(Mathf.Round(currentX), Mathf.Round(currentY)));
			currentX = currentX + incrementX;
			currentY = currentY + incrementY;
		}

		return v2Points.ToArray();
	}
	
    /// <summary>
	/// Findet Component oder dessen Ableitung von Start aus hochgehend in den Eltern.
	/// </summary>
    public static TT FindObjectOfTypeTInParents<TT>(Transform start) where TT : Component
    {
        // The body always returns, so each call inspects a single transform and climbs by
        // recursion. Passing the root's null parent ends in null.
        while (start != null)
        {
            TT comp = start.GetComponent<TT>();

            if ((object)comp == null) //unity overloaded Normalerweise ==, damit obj == null funktioniert, aber hier wird generischer Typ den er nicht kennen würde
            {
                start = start.parent;
				return Helper.FindObjectOfTypeTInParents<TT>(start);
            }
            else
            {
                return comp;
            }
        }
        return null;
    }

}
