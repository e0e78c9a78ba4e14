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
		// The target moves to the current main camera every frame, so it survives scene changes,
		// as this object is kept across loads.
		Camera main = Camera.main;
		if (main != null)
		{
			currentFollow = main.gameObject;
		}
		if ((bool)currentFollow)
		{
			base.transform.position = currentFollow.transform.position;
			base.transform.rotation = currentFollow.transform.rotation;
		}
	}
}
