/*
 * Drives one list button that shows a header, an icon built by IconCreator, two timing bars and a
 * row of colour dots for a picture, catalogue frame, user frame, shell, cone or cam. Each init
 * overload (except the one for a cam) points the UIButtonMessageSS at a target, function and
 * message. The overloads differ in how they fill the visuals. Only the shell and cone overloads
 * store their item, and OnClick and GetShell/GetCone read that stored item. The SetColors
 * overloads turn on one dot for each EffectColors value found and turn off the rest.
 */
using UnityEngine;

[RequireComponent(typeof(UIButtonMessageSS))]
public class GUI_ImageButton : MonoCached
{
	
	public UILabel labelHeader;
	public UISprite spritePreview;
	public UISprite spriteHighlight;
	public UISprite spriteTime0;
	public UISprite spriteTime1;
	public UILabel creditsLabel;
	public UISprite colorGreen;
	public UISprite colorBlue;
	public UISprite colorOrange;
	public UISprite colorYellow;
	public UISprite colorRed;
	public UISprite colorGrey;
	
	
	 
	/// <summary>
	/// Set only by the shell and cone init overloads; the other overloads leave these fields as
	/// they were.
	/// </summary>
	protected Set_Shell setshell;
	protected Set_Frame frame;
	protected Set_Cone cone;
	protected Set_Fuze fuze;
	 
	public UIButtonMessageSS buttonMessage;
	public IconCreator iconCreator;
	/// <summary>
	/// Optional second icon; the shell and cone inits fill it only when it is assigned.
	/// </summary>
	public IconCreator iconCreatorPipeDrop;//if used
	public UISprite iconPipeDropBelow;


	public virtual void OnClick ()
	{
		
		// Opens the effect info screen only when a shell or cone was stored. Clicks on other kinds
		// of buttons do nothing here.
		if (setshell != null || cone != null) {
			EffektInfo.SetUp (setshell, cone);
			pelsara_PanelManager.ShowScreen ("EffectInfo", string.Empty, true, false, false, false);
		}
	}
	
	public virtual void init (string _header, string _PictureName, GameObject _target, string _functionname, string _message)
	{
		labelHeader.text = _header;
		spritePreview.spriteName = _PictureName;
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		// This overload leaves the timing bars, icon and colour dots in whatever state they were
		// in before.
		SetHighLight (false);
	}
	/// <summary>
	/// Catalogue frames have no timing or colour data, so both bars and all six dots are hidden.
	/// The icon is built from the frame's iconParts, with the frame passed in.
	/// </summary>
	public virtual void init(Set_Frame setFrame,GameObject _target, string _functionname, string _message){
		labelHeader.text=setFrame.name;
		buttonMessage.target=_target;
		buttonMessage.functionName=_functionname;
		buttonMessage.Message=_message;
		spriteTime0.enabled=false;
		spriteTime1.enabled=false;
		SetHighLight(false);
		iconCreator.parts = setFrame.iconParts;
		iconCreator.CreateIt (setFrame);
		
		colorGreen.enabled=false;
		colorBlue.enabled=false;
		colorOrange.enabled=false;
		colorYellow.enabled=false;
		colorRed.enabled=false;
		colorGrey.enabled=false;
		
	}
	
	public virtual void init(UserConfiguredFrame userConfiguredFrame,GameObject _target, string _functionname, string _message){
		labelHeader.text=userConfiguredFrame.name;
		buttonMessage.target=_target;
		buttonMessage.functionName=_functionname;
		buttonMessage.Message=_message;
		spriteTime0.enabled=false;
		spriteTime1.enabled=false;
		// The icon comes from the catalogue frame that the user frame refers to. The colour dots
		// come from the shells and cones loaded into its pipes.
		iconCreator.parts = SingletonComponent<Settings>.instance.GetFrame(userConfiguredFrame.frameID).iconParts;
		iconCreator.CreateIt (SingletonComponent<Settings>.instance.GetFrame(userConfiguredFrame.frameID));
		SetHighLight(false);
		SetColors (userConfiguredFrame);
	}

	public virtual void init (Set_Shell _setShell, GameObject _target, string _functionname, string _message)
	{
		setshell = _setShell;
		labelHeader.text = setshell.name;
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		spriteTime0.enabled = true;
		// spriteTime0 fills to the share of the maximum taken by the deflagration time, and
		// spriteTime1 fills to where the lifetime ends. For example, deflagration 1.0, lifetime
		// 2.0 and maximum 4.0 give 0.25 and 0.75.
		spriteTime0.fillAmount = _setShell.deflagrationTime / SingletonComponent<Settings>.instance.maxTimeShells;
		spriteTime1.enabled = true;
		spriteTime1.fillAmount = spriteTime0.fillAmount + _setShell.lifetime / SingletonComponent<Settings>.instance.maxTimeShells;

		iconCreator.parts = _setShell.iconParts;
		iconCreator.CreateIt ();
		if (iconCreatorPipeDrop) {
			iconCreatorPipeDrop.parts = _setShell.iconParts;
			iconCreatorPipeDrop.CreateIt ();
		}
		SetHighLight (false);
		
		SetColors (setshell);
	}
	
	public virtual void init (Set_Cone _setcone, GameObject _target, string _functionname, string _message)
	{
		cone = _setcone;
		labelHeader.text = _setcone.name;
		buttonMessage.target = _target;
		buttonMessage.functionName = _functionname;
		buttonMessage.Message = _message;
		spriteTime0.enabled = true;
		// Same layout as for shells, using the cone's delay and maxTimeCones. For example, delay
		// 0.5, lifetime 1.5 and maximum 5.0 give 0.1 and 0.4.
		spriteTime0.fillAmount = _setcone.delay / SingletonComponent<Settings>.instance.maxTimeCones;
		spriteTime1.enabled = true;
		spriteTime1.fillAmount = spriteTime0.fillAmount + _setcone.lifetime / SingletonComponent<Settings>.instance.maxTimeCones;
		
		iconCreator.parts = _setcone.iconParts;
		iconCreator.CreateIt ();
		if (iconCreatorPipeDrop) {
			iconCreatorPipeDrop.parts = _setcone.iconParts;
			iconCreatorPipeDrop.CreateIt ();
		}
		SetHighLight (false);
		
		SetColors (_setcone);
	}
	 
	public virtual void init (Cam _cam)
	{
		labelHeader.text = _cam.name;
		spriteTime0.enabled = false;
		spriteTime1.enabled = false;
		// A cam has no icon parts, so an empty array is passed. It also leaves the button message
		// target as it was.
		iconCreator.parts = new IconPart[0];
		iconCreator.CreateIt ();
		SetHighLight (false);
		
		DeactivateColors ();
	}
	
	public Set_Shell GetShell ()
	{
		return setshell;
	}
	
	public Set_Cone GetCone ()
	{
		return cone;
	}
	
	
	public void DeactivateColors ()
	{
		
		colorBlue.enabled = false;
		colorGreen.enabled = false;
		colorGrey.enabled = false;
		colorOrange.enabled = false;
		colorRed.enabled = false;
		colorYellow.enabled = false;
	}
	
	
	/// <summary>
	/// Combines the colours of every loaded pipe. An id of -1 marks an empty pipe and is skipped.
	/// Each shell or cone id is looked up in UserConfigured and then in Settings. For example, a
	/// red and gold shell plus a blue cone turn on the red, yellow and blue dots.
	/// </summary>
	public void SetColors (UserConfiguredFrame userconfiguredFrame)
	{
		bool activeColorGreen = false;
		bool activeColorYellow = false;
		bool activeColorRed = false;
		bool activeColorOrange = false;
		bool activeColorGrey = false;
		bool activeColorBlue = false;
		
		int lenght = userconfiguredFrame.populatedPipeUserConfiguredShellID.Length;
		for (int i = 0; i < lenght; i++) {
		
			if (userconfiguredFrame.populatedPipeUserConfiguredShellID [i] != -1) {
				
				UserConfiguredShell userconfiguredshell = UserConfigured.instance.GetShell (userconfiguredFrame.populatedPipeUserConfiguredShellID [i]);
				Set_Shell setshell = SingletonComponent<Settings>.instance.GetShell (userconfiguredshell.shellID);
				
				int lenght2 = setshell.effectcolors.Length;
				for (int k = 0; k < lenght2; k++) {
		
					// Colour mapping used by all overloads: silver shows the grey dot, brocade the
					// orange dot and gold the yellow dot. Values outside these six set no dot.
					if (setshell.effectcolors [k] == EffectColors.blue) {
				
						activeColorBlue = true;
					} else if (setshell.effectcolors [k] == EffectColors.green) {
				
						activeColorGreen = true;
					} else if (setshell.effectcolors [k] == EffectColors.silver) {
				
						activeColorGrey = true;
					} else if (setshell.effectcolors [k] == EffectColors.brocade) {
				
						activeColorOrange = true;
					} else if (setshell.effectcolors [k] == EffectColors.red) {
				
						activeColorRed = true;
					} else if (setshell.effectcolors [k] == EffectColors.gold) {
				
						activeColorYellow = true;
					}
				}
				
			}
		}
		
		
		lenght = userconfiguredFrame.populatedPipeUserConfiguredConeID.Length;
		for (int i = 0; i < lenght; i++) {
		
			if (userconfiguredFrame.populatedPipeUserConfiguredConeID [i] != -1) {
				
				UserConfiguredCone userconfiguredCone = UserConfigured.instance.GetCone (userconfiguredFrame.populatedPipeUserConfiguredConeID [i]);
				Set_Cone setcone = SingletonComponent<Settings>.instance.GetCone (userconfiguredCone.coneID);
				
				int lenght2 = setcone.effectcolors.Length;
				for (int k = 0; k < lenght2; k++) {
		
					if (setcone.effectcolors [k] == EffectColors.blue) {
				
						activeColorBlue = true;
					} else if (setcone.effectcolors [k] == EffectColors.green) {
				
						activeColorGreen = true;
					} else if (setcone.effectcolors [k] == EffectColors.silver) {
				
						activeColorGrey = true;
					} else if (setcone.effectcolors [k] == EffectColors.brocade) {
				
						activeColorOrange = true;
					} else if (setcone.effectcolors [k] == EffectColors.red) {
				
						activeColorRed = true;
					} else if (setcone.effectcolors [k] == EffectColors.gold) {
				
						activeColorYellow = true;
					}
				}
				
			}
		}
		
		
		
		
		// Every dot is set on or off on each call, so dots left over from an earlier use of the
		// button are cleared.
		if (activeColorBlue) {
			colorBlue.enabled = true;
		} else {
			colorBlue.enabled = false;
		}
		
		if (activeColorGreen) {
			colorGreen.enabled = true;
		} else {
			colorGreen.enabled = false;
		}
		if (activeColorGrey) {
			colorGrey.enabled = true;
		} else {
			colorGrey.enabled = false;
		}
		if (activeColorOrange) {
			colorOrange.enabled = true;
		} else {
			colorOrange.enabled = false;
		}
		if (activeColorRed) {
			colorRed.enabled = true;
		} else {
			colorRed.enabled = false;
		}
		if (activeColorYellow) {
			colorYellow.enabled = true;
		} else {
			colorYellow.enabled = false;
		}
	}
	
	public void SetColors (Set_Shell setShell)
	{
		bool activeColorGreen = false;
		bool activeColorYellow = false;
		bool activeColorRed = false;
		bool activeColorOrange = false;
		bool activeColorGrey = false;
		bool activeColorBlue = false;
		
		Set_Shell setshell = setShell;
		
		// The pipe-drop icon takes the colour of the dot sprite that matches the first effect
		// colour. It is left unchanged when the sprite is not assigned or the list is empty.
		if (iconPipeDropBelow && setshell.effectcolors.Length > 0) {
			if (setshell.effectcolors [0] == EffectColors.blue) {
				
				iconPipeDropBelow.color = colorBlue.color;
			} else if (setshell.effectcolors [0] == EffectColors.green) {
			
				iconPipeDropBelow.color = colorGreen.color;
			} else if (setshell.effectcolors [0] == EffectColors.silver) {
				
				iconPipeDropBelow.color = colorGrey.color;
			} else if (setshell.effectcolors [0] == EffectColors.brocade) {
				
				iconPipeDropBelow.color = colorOrange.color;
			} else if (setshell.effectcolors [0] == EffectColors.red) {
				
				iconPipeDropBelow.color = colorRed.color;
			} else if (setshell.effectcolors [0] == EffectColors.gold) {
				
				iconPipeDropBelow.color = colorYellow.color;
			} else {
				Debug.Log ("COLOR IS MISSING");
			}
				
		}
		
		// The dots show every colour in the list, not just the first one.
		int lenght2 = setshell.effectcolors.Length;
		for (int k = 0; k < lenght2; k++) {
		
			if (setshell.effectcolors [k] == EffectColors.blue) {
				
				activeColorBlue = true;
			} else if (setshell.effectcolors [k] == EffectColors.green) {
			
				activeColorGreen = true;
			} else if (setshell.effectcolors [k] == EffectColors.silver) {
				
				activeColorGrey = true;
			} else if (setshell.effectcolors [k] == EffectColors.brocade) {
				
				activeColorOrange = true;
			} else if (setshell.effectcolors [k] == EffectColors.red) {
				
				activeColorRed = true;
			} else if (setshell.effectcolors [k] == EffectColors.gold) {
				
				activeColorYellow = true;
			}
		}
		
		if (activeColorBlue) {
			colorBlue.enabled = true;
		} else {
			colorBlue.enabled = false;
		}
		
		if (activeColorGreen) {
			colorGreen.enabled = true;
		} else {
			colorGreen.enabled = false;
		}
		if (activeColorGrey) {
			colorGrey.enabled = true;
		} else {
			colorGrey.enabled = false;
		}
		if (activeColorOrange) {
			colorOrange.enabled = true;
		} else {
			colorOrange.enabled = false;
		}
		if (activeColorRed) {
			colorRed.enabled = true;
		} else {
			colorRed.enabled = false;
		}
		if (activeColorYellow) {
			colorYellow.enabled = true;
		} else {
			colorYellow.enabled = false;
		}
	}

	public void SetColors (Set_Cone setCone)
	{
		bool activeColorGreen = false;
		bool activeColorYellow = false;
		bool activeColorRed = false;
		bool activeColorOrange = false;
		bool activeColorGrey = false;
		bool activeColorBlue = false;
		
		Set_Cone setcone = setCone;
		
		// Same first-colour tint rule as for shells.
		if (iconPipeDropBelow && setcone.effectcolors.Length > 0) {
		
			if (setcone.effectcolors [0] == EffectColors.blue) {
			
				iconPipeDropBelow.color = colorBlue.color;
			} else if (setcone.effectcolors [0] == EffectColors.green) {
				
				iconPipeDropBelow.color = colorGreen.color;
			} else if (setcone.effectcolors [0] == EffectColors.silver) {
			
				iconPipeDropBelow.color = colorGrey.color;
			} else if (setcone.effectcolors [0] == EffectColors.brocade) {
			
				iconPipeDropBelow.color = colorOrange.color;
			} else if (setcone.effectcolors [0] == EffectColors.red) {
			
				iconPipeDropBelow.color = colorRed.color;
			} else if (setcone.effectcolors [0] == EffectColors.gold) {
			
				iconPipeDropBelow.color = colorYellow.color;
			} else {
				Debug.Log ("COLOR IS MIscING");
			}
		
		}
		
		
		
		
		// With an empty effectcolors list, the loop sets nothing and all dots end up off.
		int lenght2 = setcone.effectcolors.Length;
		for (int k = 0; k < lenght2; k++) {
		
			if (setcone.effectcolors [k] == EffectColors.blue) {
				
				activeColorBlue = true;
			} else if (setcone.effectcolors [k] == EffectColors.green) {
			
				activeColorGreen = true;
			} else if (setcone.effectcolors [k] == EffectColors.silver) {
				
				activeColorGrey = true;
			} else if (setcone.effectcolors [k] == EffectColors.brocade) {
				
				activeColorOrange = true;
			} else if (setcone.effectcolors [k] == EffectColors.red) {
				
				activeColorRed = true;
			} else if (setcone.effectcolors [k] == EffectColors.gold) {
				
				activeColorYellow = true;
			}
		}
	
		if (activeColorBlue) {
			colorBlue.enabled = true;
		} else {
			colorBlue.enabled = false;
		}
		
		if (activeColorGreen) {
			colorGreen.enabled = true;
		} else {
			colorGreen.enabled = false;
		}
		if (activeColorGrey) {
			colorGrey.enabled = true;
		} else {
			colorGrey.enabled = false;
		}
		if (activeColorOrange) {
			colorOrange.enabled = true;
		} else {
			colorOrange.enabled = false;
		}
		if (activeColorRed) {
			colorRed.enabled = true;
		} else {
			colorRed.enabled = false;
		}
		if (activeColorYellow) {
			colorYellow.enabled = true;
		} else {
			colorYellow.enabled = false;
		}
	}

	/// <summary>
	/// Each init calls this with false, so a reused button starts without a highlight. A button
	/// with no highlight sprite only logs a message.
	/// </summary>
	public virtual void SetHighLight (bool _highlight)
	{
		
		if (spriteHighlight) {
			spriteHighlight.enabled = _highlight;
		} else {
			Debug.Log ("No sprite highlight!");
		}
		
		
		
	}
		
	
	
	
}
