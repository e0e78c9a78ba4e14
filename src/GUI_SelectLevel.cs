/*
 * Binds each level in Settings to a UI slot and loads the chosen one. Init fills the slot with the
 * same index with the level ID as the button's message, plus the translated name, description and
 * image; levelSelectBinding therefore needs at least as many entries as Settings.levels.
 * SelectLevel parses that message back to an int, and LoadLevel logs an entry event and loads the
 * stored ID.
 */
using UnityEngine;

public class GUI_SelectLevel : SingletonComponent<GUI_SelectLevel> {

	public LevelSelectBinding[] levelSelectBinding;
	
	public int selectedLevelID = 0;

    void Init()
    {
        for (int i = 0; i < Settings.instance.levels.Length; i++)
        {

            levelSelectBinding[i].buttonMessage.Message = Settings.instance.levels[i].levelID.ToString();

            levelSelectBinding[i].levelName.text = Loka.instance.Translate(Settings.instance.levels[i].levelName);
            levelSelectBinding[i].levelDescription.text = Loka.instance.Translate(Settings.instance.levels[i].levelDescription);
            levelSelectBinding[i].levelTexture.mainTexture = Settings.instance.levels[i].levelImage;
        }

        Singleton<TrackingManager>.Instance.TrackEvent("Enter Level Select", true);
		
	}
    
    public void SelectLevel(string levelID)
    {
        // int.Parse throws on text that is not a number; the messages set in Init are always level
        // IDs.
        selectedLevelID = int.Parse(levelID);
    }

    public void LoadLevel()
    {
        // Level 0 logs one entry event and any other ID logs the other.
        if (selectedLevelID == 0)
        {
            Singleton<TrackingManager>.Instance.TrackEvent("Enter Cologne", true);
        }
        else
        {
            Singleton<TrackingManager>.Instance.TrackEvent("Enter Olympiapark", true);
        }
        Level.instance.LoadLevel(selectedLevelID);
    }
}

/// <summary>
/// Serializable, so Unity shows the array of these in the Inspector, where each slot's widgets are
/// set.
/// </summary>
[System.Serializable]
public class LevelSelectBinding
{
    public UILabel levelName;
    public UILabel levelDescription;
    public UITexture levelTexture;
    public UIButtonMessageSS buttonMessage;
}
