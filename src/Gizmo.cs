/*
 * Drives a placement gizmo by switching between its move and rotate handles and by setting a
 * shared material's texture to green or red for approval.
 */
using UnityEngine;

public class Gizmo : MonoBehaviour
{
	public GameObject mover;

	public GameObject rotater;

	public Material coloredMaterial;

	public void EnableMover(bool activated)
	{
		// After the call, exactly one of mover and rotater is active.
		mover.SetActive(activated);
		rotater.SetActive(!activated);
	}

	public void Approved(bool isApproved)
	{
		if (isApproved)
		{
			coloredMaterial.mainTexture = Resources.Load("GizmoTextures/green") as Texture2D;
		}
		else
		{
			coloredMaterial.mainTexture = Resources.Load("GizmoTextures/red") as Texture2D;
		}
	}
}
