/*
 * Fills an info panel with the name, preview image and translated description of a cone or a
 * shell. SetUp stores both in static fields before Init reads them. The cone block runs first,
 * then the shell block replaces the heading, image and text, so when both are set the shell wins.
 * The description lists the calibre, the times and a per-ID text, and Init always ends by sending
 * a tracking event.
 */
using UnityEngine;

public class EffektInfo : MonoBehaviour {
	public UILabel labelHead;
	public UILabel labelDescription;
	public UITexture texture;
	/// <summary>
	/// Being static, these keep their values across panel instances until SetUp overwrites them.
	/// </summary>
	public static Set_Shell setShell;
	public static Set_Cone setCone;
	private string doublePoint = ": ";
	private string doublePointWith = ": ";
	
	public static void SetUp(Set_Shell _setShell, Set_Cone _setCone){
		setShell = _setShell;
		setCone = _setCone;
	}
	public void Init(){
		if(setCone != null){
			labelHead.text = setCone.name;
			labelDescription.text = string.Empty;
			texture.mainTexture = setCone.previewTexture();

			// French puts a space before the colon; the shell block below chooses it the same way.
			if(SingletonComponent<Loka>.instance.activeLanguage == Loka.Language.French){
				doublePoint = " : "; 
				doublePointWith = " : ";
			}
			else{
				doublePoint = ": "; 
				doublePointWith = ": ";
			}
			
			// Flame projectors get the flame calibre key and the flame text, while floor and tap
			// cones get the floor text. Types matched by none of these branches add no calibre
			// line.
			if(setCone.shellType == Set_EffectType.flameprojector || setCone.shellType == Set_EffectType.flameprojectorHeight || setCone.shellType == Set_EffectType.floor || setCone.shellType == Set_EffectType.tap){
				if(setCone.shellType == Set_EffectType.flameprojector || setCone.shellType == Set_EffectType.flameprojectorHeight){
					labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIBERFLAME") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_FLAME");
				}
				else{
					labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_FLOOR");
				}
			}
			else if(setCone.shellType == Set_EffectType.high100){
				labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_100MM");
			}
			else if(setCone.shellType == Set_EffectType.high210){
				labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_210MM");
			}
			else if(setCone.shellType == Set_EffectType.high60){
				labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_60MM");
			}
			labelDescription.text += "\n";
			labelDescription.text += "\n";
			// The lifetime float is appended in its default string form, so 4.5 becomes "4.5 s".
			labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_EFFECTTIME") + doublePointWith + setCone.lifetime + " s";
			labelDescription.text += "\n";
			labelDescription.text += "\n";
			// The ID is appended to the key before translating, so coneID 7 looks up
			// "$_DESCRIPTION_CONE_ID7".
			labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_CONE_ID" + setCone.coneID);
		}
		if(setShell != null){
			labelHead.text = setShell.name;
			labelDescription.text = string.Empty;
			// The shell block sets only doublePointWith, which is the separator all of its lines
			// use.
			doublePointWith = SingletonComponent<Loka>.instance.activeLanguage == Loka.Language.French ? " : " : ": ";

			texture.mainTexture = setShell.previewTexture();

			// Unlike the cone block, flame projector shells share the floor text with floor and
			// tap shells.
			if(setShell.shellType == Set_EffectType.flameprojector || setShell.shellType == Set_EffectType.flameprojectorHeight || setShell.shellType == Set_EffectType.floor || setShell.shellType == Set_EffectType.tap){
				labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePointWith + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_FLOOR");
			}
			else if(setShell.shellType == Set_EffectType.high100){
				labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePointWith + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_100MM");
			}
			else if(setShell.shellType == Set_EffectType.high210){ 
				labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePointWith + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_210MM");
			}
			else if(setShell.shellType == Set_EffectType.high60){
				labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePointWith + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_60MM");
			}
			labelDescription.text += "\n";
			labelDescription.text += "\n";

			// Climb height, climb time and effect time sit on consecutive lines, with a blank line
			// before the ID text.
			labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CLIMBHIGHT") + doublePointWith + setShell.deflagrationHeight + " m";
			labelDescription.text += "\n";
			labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_CLIMBTIME") + doublePointWith + setShell.deflagrationTime + " s";
			labelDescription.text += "\n";
			labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_INFO_EFFECTTIME") + doublePointWith + setShell.lifetime + " s";
			labelDescription.text += "\n";
			labelDescription.text += "\n";
			// As with cones, shellID 12 looks up "$_DESCRIPTION_SHELL_ID12".
			labelDescription.text += SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELL_ID" + setShell.shellID);
		}
		// This event is sent even when neither a cone nor a shell is set.
		TrackingManager.Instance.TrackEvent("Enter EffectInfo", true);
	}
}
