/*
 * Mirrors this component's enabled state into Placement.instance.working, and does nothing when no
 * Placement instance exists.
 */
using UnityEngine;

public class EnableDisablePlacement : MonoBehaviour
{
	private void OnEnable()
	{
		if (Placement.instance)
		{
			Placement.instance.working = true;
		}
	}

	private void OnDisable()
	{
		if (Placement.instance)
		{
			Placement.instance.working = false;
		}
	}
}
