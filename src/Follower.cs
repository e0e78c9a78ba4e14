/*
 * Keeps this object on the main camera's position and rotation every frame, and keeps it alive
 * across scene loads.
 */
using UnityEngine;

public class Follower : MonoBehaviour
{
	public GameObject currentFollow;

	public GameObject[] followsThese;

	private void Start()
	{
		Object.DontDestroyOnLoad(this);
	}

	private void Update()
	{
		Camera mainCamera = Camera.main;
		// When no camera is tagged main, currentFollow keeps its previous value, so the object
		// stays on the last followed target.
		if (mainCamera != null)
		{
			currentFollow = mainCamera.gameObject;
		}
		if (currentFollow)
		{
			transform.position = currentFollow.transform.position;
			transform.rotation = currentFollow.transform.rotation;
		}
	}
}
