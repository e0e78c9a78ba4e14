/*
 * Fills one music table row with its text and background colour, and also makes that colour the
 * button's default when a button is assigned.
 */
using UnityEngine;

public class GUI_MusicTrackLineBinding : MonoBehaviour {

    public UISprite back;
    public UILabel label;
    public UIButton button;
        
    public void Init(string labelText, Color backColor) {
        label.text = labelText;
        back.color = backColor;
		if (button) {
			button.defaultColor = backColor;

		}
    }

}
