using System;
using UnityEngine;

/// <summary>
/// The time ruler, added to the top sequencer row. It labels the row every interval seconds (the
/// labels are copies of GUI_Sequencer.timeCode) and moves the play-head to where the row is pressed.
/// </summary>
public class SequencerTimeLine : MonoCached {

	public int interval = 5;
	GUI_SequencerSlider slider;

	public void CreateTimeLine(GUI_SequencerSlider _slider) {
		slider = _slider;
		GUI_Sequencer seq = GUI_Sequencer.instance;
		for(int t = 0; t <= seq.songlength; t += interval) {
			GameObject go = NGUITools.AddChild(cachedGameObject, seq.timeCode.gameObject);
			go.name = "Time" + Util.GetIntToStringDigitsWide(t, 4);
			go.transform.localPosition = new Vector3(t * seq.secondInPixel, 0, 0);
			UILabel label = go.GetComponent<UILabel>();
			label.pivot = UIWidget.Pivot.Left;
			label.text = String.Format("{0:00}:{1:00}", t / 60, t % 60);
		}
	}

	void OnPress(bool isPressed) {
		if(isPressed) {
			slider.MoveTo(slider.cachedTransform.parent.InverseTransformPoint(UICamera.lastHit.point).x);
		}
	}
}
