/*
 * Orbits the camera around target by mouse drag: each LateUpdate, while the left button is held
 * and a target is set, yaw and clamped pitch change by degreesPerPixel, and the camera sits
 * distance behind the target along that rotation.
 */
using UnityEngine;

/// <summary>
/// Orbits the camera around target while the left mouse button is held; blockMove stops it.
/// </summary>
public class MouseOrb : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float degreesPerPixel = 0.25f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	public bool blockMove = true;

	private float x;
	private float y;
	private Vector3 lastMouse;

	void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		lastMouse = Input.mousePosition;
	}

	void LateUpdate()
	{
		Vector3 delta = Input.mousePosition - lastMouse;
		// Updated before the early return, so a new drag turns only by the pointer's motion since
		// the last frame.
		lastMouse = Input.mousePosition;
		if (blockMove || target == null || !Input.GetMouseButton(0))
		{
			return;
		}
		x += delta.x * degreesPerPixel;
		// A 40-pixel move at 0.25 turns 10 degrees.
		y = Mathf.Clamp(y - delta.y * degreesPerPixel, yMinLimit, yMaxLimit);
		Quaternion rotation = Quaternion.Euler(y, x, 0f);
		transform.rotation = rotation;
		transform.position = rotation * new Vector3(0f, 0f, -distance) + target.position;
	}
}
