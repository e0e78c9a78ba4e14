// Stands in for the NGUI UI library: its widgets (UIWidget, UISprite, UILabel, UITexture), UIPanel, UIRoot and UIFont.
// Nothing is drawn: each widget holds the values set on it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Left, Center, BottomLeft }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Transform cachedTransform => transform;

	// Sprites and labels keep their size: there is no atlas or font to measure.
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null) { width = mainTexture.width; height = mainTexture.height; }
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public Vector2 clipOffset;
	public Vector4 clipRange;
}

public class UIRoot : MonoBehaviour
{
	// The root is pixel-perfect: one UI unit is one screen pixel.
	public float pixelSizeAdjustment => 1f;
}

public class UIFont : MonoBehaviour { }
