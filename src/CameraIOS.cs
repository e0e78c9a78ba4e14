/*
 * Holds a camera, an HDR flag and a rendering path; its Start method is empty.
 */
using UnityEngine;

public class CameraIOS : MonoBehaviour
{
	public Camera camera;

	public bool hdr;

	public RenderingPath renderpath = RenderingPath.Forward;

	private void Start()
	{
	}
}
