/*
 * Animates a loading label by retranslating it and appending dots at a fixed frame interval.
 */
using UnityEngine;

public class LoadingAnim : MonoBehaviour
{
	public UILabel label;

	public LokaLabel loka;

	private int lastFrame;

	private int points;

	public int frame = 5;

	public bool special;

	private void Update()
	{
		// The comparison is strict, so with frame 5 a tick happens every sixth frame.
		if (Time.frameCount > lastFrame + frame)
		{
			if (special)
			{
				label.pivot = UIWidget.Pivot.Left;
			}
			lastFrame = Time.frameCount;
			loka.TranslateLabel();
			// When points is 0, 1 or 2, the tick appends one, two or three dots. When points is 3,
			// nothing is appended and points wraps to 0, so the cycle takes four ticks.
			switch (points)
			{
			case 0:
				points++;
				label.text += ".";
				break;
			case 1:
				points++;
				label.text += "..";
				break;
			case 2:
				points++;
				label.text += "...";
				break;
			default:
				points = 0;
				break;
			}
		}
	}

	private void OnDisable()
	{
		// Restores the centred pivot and position for special labels, and resets the cycle so the
		// next enable starts with no dots.
		if (special)
		{
			label.pivot = UIWidget.Pivot.Center;
			label.transform.localPosition = Vector3.zero;
		}
		points = 0;
		lastFrame = 0;
		loka.TranslateLabel();
	}
}
