// Stands in for the NGUI UI library: its layout parts (UIGrid, UITable, UIScrollView, UIAnchor, UIStretch).
// Grids and tables place their active children in name order; scroll views move their panel by drags.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	const float cellWidth = 200f, cellHeight = 200f;
	// 0: one line without wrapping.
	public int maxPerLine;
	public bool repositionNow;

	// Rows run left to right, lines top to bottom.
	public void Reposition()
	{
		List<Transform> list = SortedActiveChildren(transform);
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, list[i].localPosition.z);
		}
	}

	internal static List<Transform> SortedActiveChildren(Transform t)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in t) if (child.gameObject.activeSelf) list.Add(child);
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;

	// One column, top to bottom; each child takes the height of its tallest widget.
	public void Reposition()
	{
		float y = 0f;
		foreach (Transform child in UIGrid.SortedActiveChildren(transform))
		{
			child.localPosition = new Vector3(0f, y, child.localPosition.z);
			int h = 0;
			foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>()) if (w.height > h) h = w.height;
			y -= h;
		}
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

	UIPanel mPanel;
	Vector3 mStartPos;
	Vector2 mStartOffset;
	bool mPressed, mStarted;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	// Where it begins: taken on waking, or at the first reset of a view whose screen was never shown.
	void Awake()
	{
		if (mStarted) return;
		mStarted = true;
		mStartPos = transform.localPosition;
		mStartOffset = panel.clipOffset;
	}

	// Back to the start: the panel where it began and its clip offset as it was.
	public void ResetPosition()
	{
		Awake();
		mPressed = false;
		transform.localPosition = mStartPos;
		panel.clipOffset = mStartOffset;
	}

	// Widget bounds are not measured (nothing is drawn), so the content never lies out of bounds.
	public bool RestrictWithinBounds(bool instant) { return false; }

	internal void Press(bool pressed) { mPressed = pressed; }

	// The panel moves with the drag and its clip offset moves back, so the clipped area stays on screen.
	internal void Drag(Vector2 delta)
	{
		if (!mPressed) return;
		transform.localPosition += (Vector3)delta;
		panel.clipOffset -= delta;
	}
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public GameObject container;
}

public class UIStretch : MonoBehaviour { }
