/*
 * Holds a flurryID string; its Start method is empty.
 */
using UnityEngine;

public class StartFlurry : MonoBehaviour
{
	public string flurryID = string.Empty;

	private void Start()
	{
	}
}
