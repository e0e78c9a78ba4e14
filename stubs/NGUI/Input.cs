// Stands in for the NGUI UI library: its input side (UICamera's event state, buttons, toggles, sliders,
// popup lists, text inputs, drag-and-drop and drag-scrolling). The host delivers clicks, presses, drags and
// drops as the messages NGUI sends (OnClick, OnPress(bool), OnDrag(Vector2), OnDrop(GameObject)) and sets
// UICamera's static event state beforehand, so no raycasting is done here. Sliders, popup lists and toggles
// run their onChange handlers when the player changes their value (after their Start, so values set while
// the scene wakes run none; a popup list runs them at its Start for the item it holds); a button runs its
// onClick handlers when clicked while enabled.
using System;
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

	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Enabled, with its collider enabled: a button whose collider is off takes no clicks.
	public bool isEnabled { get { Collider c = GetComponent<Collider>(); return enabled && c != null && c.enabled; } }

	void Awake() { if (tweenTarget == null) tweenTarget = gameObject; }

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

// A handler wired in the editor: a parameterless method of a component.
public class EventDelegate
{
	readonly MonoBehaviour target;
	readonly Action call;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		call = (Action)Delegate.CreateDelegate(typeof(Action), target, methodName);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) if (d.target != null) d.call();
	}
}

public class UIToggle : MonoBehaviour
{
	[SerializeField] bool mValue;
	bool mStarted;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public bool value { get { return mValue; } set { Set(value); } }

	public void Set(bool state)
	{
		if (state == mValue) return;
		mValue = state;
		if (mStarted) EventDelegate.Execute(onChange);
	}

	void Start() { mStarted = true; }
	void OnClick() { if (enabled) Set(!value); }
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	bool mStarted;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (mStarted) EventDelegate.Execute(onChange);
		}
	}

	void Start() { mStarted = true; }
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelectedItem;
	bool mStarted;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (value == mSelectedItem) return;
			mSelectedItem = value;
			if (mStarted) EventDelegate.Execute(onChange);
		}
	}

	// At its start the list runs its handlers once for the item it holds, as shown chosen.
	void Start()
	{
		mStarted = true;
		if (mSelectedItem != null) EventDelegate.Execute(onChange);
	}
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
