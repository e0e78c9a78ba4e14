using UnityEngine;

//should hold all pelsaraGUI Prefabs
public class GUI_Helper : SingletonComponent<GUI_Helper>
{
	/// <summary>
	/// Prefab and font shared by screens that build image buttons.
	/// </summary>
	public GameObject ImageButtonPrefab;
	public UIFont uiFont;
	
}
