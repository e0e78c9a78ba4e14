/*
 * Makes a button act as a two-state toggle. Each click flips a flag and applies one of two looks:
 * the sprite name, the normal tint, and the button's hover, pressed and disabled colours.
 */
using UnityEngine;

public class ClickButtonSwitcher : MonoBehaviour {
	public UIButton button;
	
	private bool pressed = false;
	public Color notPressedNormal = Color.white;
	public Color notPressedHover = Color.white;
	public Color notPressedPressed = Color.white;
	public Color notPressedDisabled = Color.white;
	
	public Color pressedNormal = Color.white;
	public Color pressedHover = Color.white ;
	public Color pressedPressed = Color.white;
	public Color pressedDisabled = Color.white;
	public string notPressedSpriteName = string.Empty;
	public string pressedSpriteName = string.Empty;
	
	void OnClick(){
		UISprite uisprite = button.tweenTarget.GetComponent<UISprite>();
		// Without a UISprite on the tween target, the click is ignored and the flag does not flip,
		// so the state and the look stay in step.
		if(uisprite){
			pressed = !pressed;
			if(pressed){
				uisprite.spriteName = pressedSpriteName;
				uisprite.color = pressedNormal;
				button.hover = 	pressedHover;
				button.pressed = pressedPressed;
				button.disabledColor = 	pressedDisabled;
			}
			else{
				uisprite.spriteName = notPressedSpriteName;
				uisprite.color = notPressedNormal;
				button.hover = 	notPressedHover;
				button.pressed = notPressedPressed;
				button.disabledColor = 	notPressedDisabled;
			}
		}
	}
}
