/*
 * Holds an array of game objects in onIos; its Start method is empty.
 */
using UnityEngine;

public class DisableOnIos : MonoBehaviour
{
	public GameObject[] onIos;

	private void Start()
	{
	}
}
