using UnityEngine;

public class VersionNumber : MonoBehaviour
{


	/// <summary>
	/// The displayed version is hard-coded here and needs updating by hand on release.
	/// </summary>
	void OnEnable () {
		//get UILabel and set version number
		 transform.GetComponent<UILabel>().text = "2.8";
	}
}
