/*
 * On start, sets the assigned material's colour to skyPC when a material is assigned.
 */
using UnityEngine;

public class AmbientLightChanger : MonoBehaviour
{
	public Material skymat;

	public Color ambi = Color.black;

	public Color sky = Color.black;

	public Color skyPC = Color.black;

	private void Start()
	{
		if (skymat)
		{
			skymat.color = skyPC;
		}
	}
}
