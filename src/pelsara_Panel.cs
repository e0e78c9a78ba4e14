/*
 * Holds inspector settings for a UI panel's show and hide transitions: position, rotation, scale
 * and alpha for the on-screen, off-screen and after-off-screen states and for an alternative
 * toggle-off state. It also holds the duration, an easing curve, a shown flag and method names to
 * call on m_CallTarget at each phase. The class has no logic beyond lazily caching its UIPanel.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class pelsara_Panel : MonoBehaviour {

	public string m_PanelName;
	public Vector3 m_PositionOnScreen;
	public Vector3 m_PositionOffScreen;
	public Vector3 m_PositionOffAfterScreen;
	
	public Quaternion m_RotationOnScreen = Quaternion.identity;
	public Quaternion m_RotationOffScreen = Quaternion.identity;
	public Quaternion m_RotationOffAfterScreen = Quaternion.identity;
	
	public Vector3 m_ScaleOnScreen = Vector3.one;
	public Vector3 m_ScaleOffScreen = Vector3.one;
	public Vector3 m_ScaleOffAfterScreen = Vector3.one;
	
	public bool m_Shown;
	public bool m_UseAfterOffScreen;
	
	public float m_AlphaOnScreen = 1;
	public float m_AlphaOffScreen = 1;
	public float m_AlphaOffAfterScreen = 1;
	
	public bool m_CallFunctions;
	public GameObject m_CallTarget;
	public string m_CallOnShow;
	public string m_CallAfterShow;
	public string m_CallOnHide;
	public string m_CallAfterHide;
	
	public float m_Duration = 1;
	public AnimationCurve m_MoveCurve = AnimationCurve.Linear(0, 0, 1, 1);
	
	private UIPanel _Panel;
	/// <summary>
	/// Fetched on first read and then cached; RequireComponent keeps a UIPanel on the same
	/// GameObject for GetComponent to find.
	/// </summary>
	public UIPanel m_Panel {
		get
		{
			if(_Panel == null)
			{
				_Panel = GetComponent<UIPanel>();
			}
			return _Panel;
		}
	}
	
	
	
	/* Alternative toggle state*/
	
	public bool m_ExtraToggleState;
	public bool m_ToggleState;
	
	public Vector3 m_PositionToggleOff;
	public float m_AlphaToggleOff = 1;
	public Quaternion m_RotationToggleOff = Quaternion.identity;
	public Vector3 m_ScaleToggleOff = Vector3.one;
}
