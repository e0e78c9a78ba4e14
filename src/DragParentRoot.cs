/*
 * Keeps the scroll bounds of a content container and sizes and places NGUI scrollbar sprites to
 * match. CalcMax scans the child BoxColliders to find the content size and the min/max positions,
 * then calls SetScrollbarWidth, which ends by calling SetScrollbarPosition. Repos and ReposPercent
 * move the container inside those bounds, shifted by standartDelta, and refresh the scrollbar
 * position. Awake records the starting local position; CalcMax uses it as max and Reset restores
 * it.
 */
using UnityEngine;

public class DragParentRoot : MonoCached {

    public UISprite ScrollXBackGround;
    public UISprite ScrollbarXBackGround;
    public UISprite ScrollYBackGround;
    public UISprite ScrollbarYBackGround;
	
	public float Contentwidth;
	public float Contentheight;
	
	public float	scrollbarWidth;
	public float	scrollbarHeight;
	
    /// <summary>
    /// Local position captured in Awake. It is the scroll origin that max starts from and that
    /// Reset returns to.
    /// </summary>
    Vector3			startmin;

    private UIRoot mRoot;

    public Vector3 min = Vector3.zero;
    public Vector3 max = Vector3.zero;

    private int childcount = -1;
    public float ScrollbarAdditionalWidth = 20;
    /// <summary>
    /// Centering offset set by CenterX/CenterY. Bounds and scrollbar maths shift by it, adding on x
    /// and subtracting on y.
    /// </summary>
    public Vector3 standartDelta = Vector3.zero;

	void Awake()
	{
		mRoot = NGUITools.FindInParents<UIRoot>(cachedGameObject);
        startmin = transform.localPosition;
	}

    public void CalcMax()
    {
        // max is reset to the start position even when the early return below skips the rest.
        max.x = startmin.x;
        max.y = startmin.y;

        BoxCollider[] boxCollider = GetComponentsInChildren<BoxCollider>();
        if (childcount == boxCollider.Length)
            return;
        else
        {
            min.y = min.x = 0;
            float tempheight = 0;
			Contentwidth = 0;
			Contentheight = 0;
            for (int i = 0; i < boxCollider.Length; i++)
            {
                // min.x ends as the right edge of the last collider whose x is at or beyond the
                // running value. For colliders at x 0 and 300, each 200 wide with a zero delta, it
                // becomes 500.
                if (boxCollider[i].transform.localPosition.x >= min.x)
				{
                    min.x = boxCollider[i].transform.localPosition.x + boxCollider[i].size.x + standartDelta.x;
				}
				if(Contentwidth < boxCollider[i].transform.localPosition.x+boxCollider[i].size.x)
				{
					Contentwidth = boxCollider[i].transform.localPosition.x+boxCollider[i].size.x;
				}
				
                if (boxCollider[i].transform.localPosition.y < min.y)
                {
                    min.y = boxCollider[i].transform.localPosition.y;
					if(Contentheight > min.y - boxCollider[i].size.y)
					{
						Contentheight = min.y - boxCollider[i].size.y;
					}
                }
            }
            Contentheight*=-1;
            if (ScrollYBackGround)
            {
				// The y range runs from the background's width up to the larger of content height
				// and that width, so short content leaves no vertical travel.
				if(Contentheight > ScrollYBackGround.width)
				{
					max.y = Contentheight;
				}
				else
				{
					max.y = ScrollYBackGround.width ;
				}
				min.y = ScrollYBackGround.width ;
            }
            // Negated, then widened by the visible width. From the example above, 500 becomes
            // -500, and a 400-wide background gives -100, the leftmost scroll x. Content narrower
            // than the background ends up clamped to 0.
            min.x*=-1;
			if(ScrollXBackGround)
			{
	            min.x += ScrollXBackGround.width;
			}
            if (min.x > 0)
                min.x = 0;

            Contentwidth += standartDelta.x;
            Contentheight += standartDelta.y;


            SetScrollbarWidth();

        }

    }

    public void SetScrollbarWidth()
    {
        float width;
		if(ScrollXBackGround)
		{
	        // Thumb length is the track minus the extra width and the x offset. It shrinks by the
	        // visible fraction when content is longer. A background of 400, extra 20, delta 0 and
	        // content 800 give (400-20)*0.5 = 190.
	        width = ScrollXBackGround.width - ScrollbarAdditionalWidth - standartDelta.x;
			if(Contentwidth > ScrollXBackGround.width)
			{
				width*=ScrollXBackGround.width/Contentwidth;
			}
			
			if (ScrollbarXBackGround)	
			    ScrollbarXBackGround.height =(int)width;
			else
				Debug.Log("No Scrollbar Background!");
	
			scrollbarWidth = width;
		}
		if(ScrollYBackGround)
		{
	        width = ScrollYBackGround.width - ScrollbarAdditionalWidth;
			if(Contentheight > ScrollYBackGround.width)
			{
				width*=ScrollYBackGround.width/Contentheight;
			}
			
			if (ScrollbarYBackGround)	
			    ScrollbarYBackGround.height = (int)width;
			else
				Debug.Log("No Scrollbar Background!");
			
			scrollbarHeight = width;
		}
        SetScrollbarPosition();
    }

	public void SetScrollbarPosition()
	{
		if(ScrollbarXBackGround)
		{
	        // Free travel of the thumb along the track. With the figures above it is 400-190-20 =
	        // 190.
	        float scrollbarXMaxMin = ScrollXBackGround.width - scrollbarWidth - ScrollbarAdditionalWidth - standartDelta.x;
	        Vector3 scrollbardelta = ScrollbarXBackGround.cachedTransform.parent.localPosition;
	        // The thumb starts centred on its own half length, (190+20)*0.5 = 105. It then moves
	        // by the free travel times the scroll fraction, which is 0 at x 0 and 1 at x = min.x +
	        // standartDelta.x. Halfway gives 105 + 95 = 200.
	        scrollbardelta.x = (scrollbarWidth + ScrollbarAdditionalWidth) * 0.5f + standartDelta.x;
			
			if(min.x != 0)
		        scrollbardelta.x += scrollbarXMaxMin * (transform.localPosition.x / (min.x + standartDelta.x));
	
	        ScrollbarXBackGround.cachedTransform.parent.localPosition = scrollbardelta;
		}
		if(ScrollbarYBackGround)
		{
	        float scrollbarYMaxMin = ScrollYBackGround.width - scrollbarHeight - ScrollbarAdditionalWidth  ;
	        Vector3 scrollbardelta = ScrollbarYBackGround.cachedTransform.parent.localPosition;
	        scrollbardelta.x = (scrollbarHeight + ScrollbarAdditionalWidth) * 0.5f;
			
			
			// The guard skips the division when the vertical range is zero, which leaves the thumb
			// at its start.
			if(max.y - min.y != 0)
			{
		        // The fraction is 0 at min.y and 1 at max.y, mapped onto the free vertical travel.
		        scrollbardelta.x += scrollbarYMaxMin * (transform.localPosition.y - min.y) / (max.y - min.y);
				
				Debug.Log((transform.localPosition.y - min.y) / (max.y - min.y));
			}
			ScrollbarYBackGround.cachedTransform.parent.localPosition = scrollbardelta;
		}
	}
	
    public void Reset()
    {
        transform.localPosition = startmin;
        CalcMax();
        // CalcMax already calls SetScrollbarWidth when it recomputes, so this call also covers the
        // case where CalcMax returns early.
        SetScrollbarWidth();
    }
	
	public void CenterX()
	{
		// Content wider than the view is moved by half the x range, scaled in Repos. Narrower
		// content instead gets an offset of half the spare width, and a zero Repos then only
		// re-clamps with that offset.
		if(Contentwidth > ScrollXBackGround.width)
		{
			standartDelta.x = 0;
			Vector3 v = (max - min) * -0.5f;
			
			Repos(v, Vector3.right);
		}
		else
		{
			standartDelta.x = (ScrollXBackGround.width - Contentwidth) * 0.5f;
			Repos(Vector3.zero, Vector3.up);
		}

	}
		
	public void CenterY()
	{
		if(Contentheight > ScrollYBackGround.width)
		{
			standartDelta.y = 0;
			// Unlike CenterX, the half range is not negated here. In the narrow case the offset
			// comes from max.y rather than the background width.
			Vector3 v = (max - min) * 0.5f;
			
			Repos(v, Vector3.up);
		}
		else
		{
			standartDelta.y = (max.y-Contentheight) * 0.5f;
			Repos(Vector3.zero, Vector3.up);
		}

	}
	
    public void ReposPercent(Vector3 percent, Vector3 scale)
    {
        // percent is scaled per axis. 0 maps to max and 1 maps to min. With min.x -500, max.x 0,
        // delta 0 and percent 0.25, x becomes -500 + 500*0.75 = -125.
        Vector3 finalDelta = Vector3.Scale(percent, scale);
 
        Vector3 v = cachedTransform.localPosition;
        v.x = min.x + (max.x - min.x) * (1- finalDelta.x) + standartDelta.x;
        v.y = min.y + (max.y - min.y) * (1- finalDelta.y) - standartDelta.y;

            if (v.x > max.x + standartDelta.x) 
				v.x = max.x + standartDelta.x; 
			else if (v.x < min.x + standartDelta.x) 
				v.x = min.x + standartDelta.x;

            if (v.y > max.y - standartDelta.y) 
				v.y = max.y - standartDelta.y; 
			else if (v.y < min.y - standartDelta.y) 
				v.y = min.y - standartDelta.y;
        
            cachedTransform.localPosition = v;
			SetScrollbarPosition();

    }

    public void Repos(Vector3 delta, Vector3 scale)
    {

        // The delta is converted from pixels with pixelSizeAdjustment and masked by scale. It then
        // clamps to [min, max] shifted by +standartDelta.x on x and -standartDelta.y on y. mRoot
        // comes from Awake, so this needs Awake to have run.
        Vector3 v = cachedTransform.localPosition + Vector3.Scale(delta * mRoot.pixelSizeAdjustment, scale);
            if (v.x > max.x + standartDelta.x) 
					v.x = max.x + standartDelta.x; 
			else if (v.x < min.x + standartDelta.x) 
					v.x = min.x + standartDelta.x;

            if (v.y > max.y - standartDelta.y) 
					v.y = max.y - standartDelta.y; 
			else if (v.y < min.y - standartDelta.y) 
					v.y = min.y - standartDelta.y;
        cachedTransform.localPosition = v;
        SetScrollbarPosition();

    }

}
