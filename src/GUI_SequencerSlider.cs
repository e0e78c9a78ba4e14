using UnityEngine;

/// <summary>
/// The sequencer's play-head. Its parent's x = 0 is the song's start, and its local x is the time
/// in pixels (GUI_Sequencer.secondInPixel a second). The player drags it along the song, or presses
/// the time ruler (SequencerTimeLine) to move it there.
/// </summary>
public class GUI_SequencerSlider : MonoCached {

	public float GetTime() {
		return cachedTransform.localPosition.x / GUI_Sequencer.instance.secondInPixel;
	}

	// Keeps the play-head within the song.
	public void MoveTo(float x) {
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.Min(Mathf.Max(x, 0), GUI_Sequencer.instance.songlength * GUI_Sequencer.instance.secondInPixel);
		cachedTransform.localPosition = pos;
	}

	void OnDrag(Vector2 delta) {
		UIRoot root = NGUITools.FindInParents<UIRoot>(cachedGameObject);
		MoveTo(cachedTransform.localPosition.x + delta.x * root.pixelSizeAdjustment);
	}
}
