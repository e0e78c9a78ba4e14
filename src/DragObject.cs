/*
 * Turns drags on a handle into calls to DragParentRoot.ReposPercent. The pointer position is
 * passed as a fraction of the handle sprite's width, together with scale. CalcMax runs at Start
 * and again at each new press.
 */
using UnityEngine;

public class DragObject : MonoCached
{
	bool mPressed;
	int mTouchID;
	bool mIsDragging;
	bool mSticky;
	UIRoot mRoot;
	
	public DragParentRoot dragParentRoot;
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	
	void Start()
	{
		dragParentRoot.CalcMax();
	}
	
	void OnDrag (Vector2 delta)
	{
		if (mPressed && UICamera.currentTouchID == mTouchID && enabled)
		{
			// The first drag event only marks the drag as started; movement applies from the
			// second event on.
			if (!mIsDragging)
			{
				mIsDragging = true;
				mRoot = NGUITools.FindInParents<UIRoot>(cachedGameObject);
			}
			else
			{
				Vector3 touchLocal = transform.parent.InverseTransformPoint(UICamera.current.camera.ScreenToWorldPoint(UICamera.lastTouchPosition));
				float spriteWidth = GetComponent<UISprite>().width;
				float percentX = touchLocal.x / spriteWidth;
				// Both axes are divided by the width. Example: a touch at (50, 25) on a 100-wide
				// sprite gives (0.5, 0.25).
				float percentY = touchLocal.y / spriteWidth;
				dragParentRoot.ReposPercent(new Vector3(percentX, percentY, 0f), scale);
			}
		}
	}
	
	void Drop ()
	{
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (isPressed)
			{
				if (mPressed)
				{
					return;
				}
				mPressed = true;
				dragParentRoot.CalcMax();
				mTouchID = UICamera.currentTouchID;
				if (!UICamera.current.stickyPress)
					mSticky = true;
			}
			else
			{
				mPressed = false;
				if (mSticky)
					mSticky = false;
			}
			
			// Cleared on both press and release, so every new press begins with the non-moving
			// first drag event.
			mIsDragging = false;
			Collider currentCollider = collider;
			if (currentCollider != null) currentCollider.enabled = !isPressed;
			if (!isPressed) Drop();
		}
	}
}
