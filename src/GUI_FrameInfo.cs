/*
 * Fills a detail panel for the frame last selected in the configurator and lets the user delete it
 * when it is a user-configured frame. Init reads the selected id and the configurator's display
 * mode. In emptyframes mode the id picks a catalogue frame from Settings directly. In the other
 * mode it picks a user-configured frame, whose own frameID then picks the catalogue frame. Init
 * builds a translated multi-line description plus the frame's texture. Delete uses the id that
 * Init stored.
 */
using UnityEngine;

public class GUI_FrameInfo : MonoBehaviour
{
	/// <summary>
	/// Starts at -1 and is set by Init. Depending on the display mode it holds a catalogue frame id
	/// or a user-configured frame id, and Delete passes it on unchanged.
	/// </summary>
	public int frameID = -1;
	public GameObject deleteButton;
	public UITexture texture;
	public UILabel NameLabel;
	public UILabel descriptionlabel;
	/// <summary>
	/// Separator placed between each translated label and its value. Init sets it again on every
	/// call, so a change of language takes effect the next time the panel is filled.
	/// </summary>
	private string doublePoint = ": ";
	private string doublePointWith = ": ";
	
	private void Init ()
	{
		// The id is copied here once, so Delete acts on the frame that was shown, even if the
		// configurator selects another one later.
		frameID = SingletonComponent<GUI_Configurator>.instance.lastSelectedID;
		Set_Frame frame;
		
		if (SingletonComponent<GUI_Configurator>.instance.displaymode == GUI_Configurator.Displaymode.emptyframes) {
			Debug.Log ("empty frames");
			deleteButton.SetActive (false);
			frame = SingletonComponent<Settings>.instance.GetFrame (frameID);
			
			NameLabel.text = frame.name;
		} else {
			Debug.Log ("user frames");
			deleteButton.SetActive (true);
			Debug.Log (frameID);
			// Two lookups: the user frame gives the catalogue frameID that supplies the specs,
			// while the label shows the user frame's own name.
			frame = SingletonComponent<Settings>.instance.GetFrame (UserConfigured.instance.GetFrame (frameID).frameID);
			NameLabel.text = UserConfigured.instance.GetFrame (frameID).name;
		}
		
		// French gets a space before the colon, e.g. "Calibre : 60", while other languages get
		// "Calibre: 60".
		if (SingletonComponent<Loka>.instance.activeLanguage == Loka.Language.French) {
			doublePoint = " : ";
			doublePointWith = " : ";
		} else {
			doublePoint = ": ";
			doublePointWith = ": ";
		}
		
		
		string description = string.Empty;
		
		// Caliber line. The two flame types share one label, floor and COMMON share another, and
		// each of the three high types names its own size. Any other shell type adds no caliber
		// text, but the blank lines below are still added.
		if (frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight || frame.shellType == Set_EffectType.floor || frame.shellType == Set_EffectType.COMMON) {
			if (frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight) {
				description += SingletonComponent<Loka>.instance.Translate ("$_INFO_CALIBERFLAME") + doublePoint + SingletonComponent<Loka>.instance.Translate ("$_DESCRIPTION_SHELLTYPE_FLAME");
			} else {
				description += SingletonComponent<Loka>.instance.Translate ("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate ("$_DESCRIPTION_SHELLTYPE_FLOOR");
			}
		} else if (frame.shellType == Set_EffectType.high100) {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate ("$_DESCRIPTION_SHELLTYPE_100MM");
		} else if (frame.shellType == Set_EffectType.high210) {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate ("$_DESCRIPTION_SHELLTYPE_210MM");
		} else if (frame.shellType == Set_EffectType.high60) {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate ("$_DESCRIPTION_SHELLTYPE_60MM");
		}
		
		description += "\n";
		
		description += "\n";
		
		// Flame and mortar frames use different labels, but both show pipeCount as the value.
		if (frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight) {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_COUNTFLAME") + doublePoint + frame.pipeCount;
		
		} else {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_COUNTMORTAR") + doublePoint + frame.pipeCount;
		}
		description += "\n";
		
		if (frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight) {
			// Shows the grid as columns by rows, e.g. pipeArrangement (4, 3) gives "4 x 3".
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_FRAMECONFIGFLAME") + doublePoint + frame.pipeArrangement.x + " x " + frame.pipeArrangement.y;
		} else {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_FRAMECONFIG") + doublePoint + frame.pipeArrangement.x + " x " + frame.pipeArrangement.y;
		}
		description += "\n";
		
		if (frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight) {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_ANGLEDFLAMELEFT") + doublePoint + frame.pipeCount;
		} else {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_ANGLEDMORTARLEFT") + doublePoint + frame.angularPipesLeft;
		}
		description += "\n";
		
		if (frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight) {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_ANGLEDFLAMERIGHT") + doublePoint + frame.pipeCount;
		} else {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_ANGLEDMORTARRIGHT") + doublePoint + frame.angularPipesRight;
		}
		
		description += "\n";
		
		description += "\n";
		
		// The fuze line appears only for user frames, because only they carry a fuzeIDOverride.
		// That id is looked up in Settings and the fuze name is translated.
		if (SingletonComponent<GUI_Configurator>.instance.displaymode != GUI_Configurator.Displaymode.emptyframes) {
			description += SingletonComponent<Loka>.instance.Translate ("$_INFO_FUZETYPE") + doublePoint + SingletonComponent<Loka>.instance.Translate (SingletonComponent<Settings>.instance.GetFuze (UserConfigured.instance.GetFrame (frameID).fuzeIDOverride).name);
			description += "\n";
		
		}
		
		
		
		description += "\n";
		
		description += "\n";
		
		// The frame's own description text is placed after the generated lines.
		descriptionlabel.text = description + frame.description;
		texture.mainTexture = frame.texture ();
	}
	
	private void Delete ()
	{
		// Has no effect in emptyframes mode, where Init also hides the button. The frame is
		// deleted first, then the configurator is refreshed, then the user data is saved.
		if (SingletonComponent<GUI_Configurator>.instance.displaymode != GUI_Configurator.Displaymode.emptyframes) {
			UserConfigured.instance.DeleteCustomFrame (frameID, true, true);
			SingletonComponent<GUI_Configurator>.instance.Refresh ();
			UserConfigured.instance.Save ();
		}
		
	}
}
