// Stands in for the NGUI UI library: its input side (UICamera's event state, buttons, toggles, sliders,
// popup lists, text inputs, drag-and-drop and drag-scrolling). The host delivers clicks, presses, drags and
// drops as the messages NGUI sends (OnClick, OnPress(bool), OnDrag(Vector2), OnDrop(GameObject)) and sets
// UICamera's static event state beforehand, so no raycasting is done here.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static UICamera current;
	public static RaycastHit lastHit;
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition;
	// The UI object under the pointer; null when the pointer is over no UI.
	public static GameObject hoveredObject;

	public bool stickyPress = true;

	public static Camera mainCamera
	{
		get { UICamera c = (UICamera)FindObjectOfType(typeof(UICamera)); return c != null ? c.GetComponent<Camera>() : null; }
	}
}

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public Color disabledColor = Color.grey;

	void Awake() { if (tweenTarget == null) tweenTarget = gameObject; }
}

public class UIToggle : MonoBehaviour
{
	public bool value;

	public void Set(bool state) { value = state; }

	void OnClick() { if (enabled) Set(!value); }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value;
}

public class UIInput : MonoBehaviour
{
	public string value = "";

	// Keyboard focus: the host's "type" action writes into value.
	public void Select() { }
	public void DeSelect() { }
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
	// Set when a scroll view is handed over from outside; only held.
	public bool updateScrollView;

	void Start() { if (scrollView == null) FindView(); }

	public void FindView() { scrollView = NGUITools.FindInParents<UIScrollView>(gameObject); }

	// Stops the scroll view following the current drag.
	public void EndScroll() { if (scrollView != null) scrollView.Press(false); }

	void OnPress(bool pressed) { if (enabled && scrollView != null) scrollView.Press(pressed); }
	void OnDrag(Vector2 delta) { if (enabled && scrollView != null) scrollView.Drag(delta); }
}

public class UIDragDropRoot : MonoBehaviour
{
	public static Transform root;

	public void SetRoot() { root = transform; }
}

public class UIDragDropContainer : MonoBehaviour { }

public class UIScrollBar : MonoBehaviour { }
