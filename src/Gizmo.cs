using UnityEngine;

public class Gizmo : MonoBehaviour
{
	public GameObject mover;

	public GameObject rotater;

	public Material coloredMaterial;

	/// <summary>
	/// The mover and rotater handles are always in opposite states.
	/// </summary>
	public void EnableMover(bool activated)
	{
		mover.SetActive(activated);
		rotater.SetActive(!activated);
	}

	/// <summary>
	/// Green or red is loaded into the shared material, so every object that uses it changes
	/// colour.
	/// </summary>
	public void Approved(bool isApproved)
	{
		if (isApproved)
		{
			Texture2D texture2D = Resources.Load("GizmoTextures/green") as Texture2D;
			coloredMaterial.mainTexture = texture2D;
		}
		else
		{
			Texture2D texture2D2 = Resources.Load("GizmoTextures/red") as Texture2D;
			coloredMaterial.mainTexture = texture2D2;
		}
	}
}
