/*
 * Holds an array of behaviours in comps; its Start method is empty.
 */
using UnityEngine;

public class DestroyOnIOs : MonoBehaviour
{
	public Behaviour[] comps;

	private void Start()
	{
	}
}
