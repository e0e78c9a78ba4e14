/*
 * Builds the load-level list and handles selecting, loading and deleting levels. Init greys out
 * and disables load and delete, sets the header for scenario or user mode from the static
 * showSzenarios, and starts ShowSelectableLevels, which rebuilds one row per matching level and
 * pads the list with disabled empty rows. A row click sends its level ID to
 * SelectUserConfiguredLevel, which enables the buttons and shows name and creation date;
 * LoadSelectedLevel then loads that level, copying a scenario into a user level first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_LoadLevel : MonoCached
{
    public GameObject buttonPrefab;
    public List<GameObject> buttonInstances = new List<GameObject>();
    public UITable LevelTable;
    public UIScrollView scrollview;

    public UILabel labelName;
    public UILabel labelDescription;
    public UILabel labelScreenHeader;

    public GameObject deleteButton;
    public Collider deleteColider;
    public GameObject deleteWidgets;
    public Collider loadColider;
    public GameObject loadWidgets;

    public UIAnchor anchor;

    /// <summary>
    /// Static and read by Init and the list builder: true lists scenario levels, false lists user
    /// levels.
    /// </summary>
    public static bool showSzenarios = false;

    /// <summary>
    /// -1 means no selection, and LoadSelectedLevel then returns early.
    /// </summary>
    public int selectedLevel = -1;
    /// <summary>
    /// Rows alternate by index parity: even indices use entry 0, odd indices entry 1.
    /// </summary>
    public Color[] backgroundColor = { Color.gray, Color.blue };

    public void Init()
    {
        loadColider.enabled = false;
        deleteColider.enabled = false;
        foreach (UIWidget w in loadWidgets.GetComponentsInChildren<UIWidget>())
        {
            w.alpha = 0.5f;
        }
        foreach (UIWidget w in deleteWidgets.GetComponentsInChildren<UIWidget>())
        {
            w.alpha = 0.5f;
        }
        if (showSzenarios)
        {
            deleteButton.SetActive(false);
            labelScreenHeader.text = SingletonComponent<Loka>.instance.Translate("$_LOADLEVEL_LABEL_SAMPLEFIREWORK");
            Singleton<TrackingManager>.Instance.TrackEvent("Enter Load Example");
        }
        else
        {
            deleteButton.SetActive(true);
            labelScreenHeader.text = SingletonComponent<Loka>.instance.Translate("$_LOADLEVEL_LABEL_LOADLEVEL");
            Singleton<TrackingManager>.Instance.TrackEvent("Enter Load Level");
        }
        selectedLevel = -1;
        labelName.text = "";
        labelDescription.text = "";
        StartCoroutine(ShowSelectableLevels());
    }

    /// <summary>
    /// Yields a frame after resetting the scroll view and another after destroying old rows, so the
    /// destroyed rows are gone before new ones are added.
    /// </summary>
    IEnumerator ShowSelectableLevels()
    {
        scrollview.ResetPosition();
        yield return null;
        //destroy all tiles
        DeleteButtonInstances();
        yield return null;
        //load all userdefined Levels
        int count = UserConfigured.instance.levels.Length;
        // At least 16 rows: with 5 levels, indices 5 to 15 become empty rows.
        if (count < 16)
            count = 16;
        // In scenario mode a stored level that is not a scenario still takes an empty row; in user
        // mode scenarios and levels named with the "%_" prefix get no row at all.
        if (showSzenarios)
        {
            for (int i = 0; i < count; i++)
            {
                if (UserConfigured.instance.levels.Length > i && UserConfigured.instance.levels[i].isSzenario == showSzenarios)
                {
                    InstanceLevelButton(UserConfigured.instance.levels[i], i);
                    LevelTable.Reposition();
                }
                else
					InstanceLevelButton(null, i);
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                if (UserConfigured.instance.levels.Length > i)
                {
                    if (UserConfigured.instance.levels[i].isSzenario == showSzenarios && !UserConfigured.instance.levels[i].name.StartsWith("%_"))
                    {
                        InstanceLevelButton(UserConfigured.instance.levels[i], i);
                        LevelTable.Reposition();
                    }
                }
                else
					InstanceLevelButton(null, i);
            }
        }

        yield return null;
        LevelTable.Reposition();
        scrollview.ResetPosition();
        anchor.enabled = true;
    }

    private void DeleteButtonInstances()
    {
        for (int i = 0; i < buttonInstances.Count; i++)
        {
            Destroy(buttonInstances[i]);
        }
        buttonInstances.Clear();
    }

    private void InstanceLevelButton(UserConfiguredLevel _ucl, int index = 0)
    {
        GameObject newButton = NGUITools.AddChild(LevelTable.gameObject, buttonPrefab);
		if (_ucl != null){
        	newButton.name = Util.GetIntToStringDigitsWide(index, 10) + "_Level";
		}
		else{
			newButton.name = Util.GetIntToStringDigitsWide(index, 10);
		}
        GUI_LoadLevelLine gloLine = newButton.GetComponent<GUI_LoadLevelLine>();
		if (_ucl!=null)
        	gloLine.Init(_ucl.name, backgroundColor[index % 2], _ucl.isSzenario);
		else
			gloLine.Init("", backgroundColor[index%2]);

		// Real rows send their level ID as the message to SelectUserConfiguredLevel on this
		// object; empty rows have their button, toggle and Select child turned off.
		if (_ucl != null){
	        UIButtonMessageSS buttonMessage = newButton.GetComponent<UIButtonMessageSS>();
	        buttonMessage.target = cachedGameObject;
	        buttonMessage.Message = _ucl.userConfiguredLevelID.ToString();
	        buttonMessage.functionName = "SelectUserConfiguredLevel";
		}
		else{
			UIButton button = newButton.GetComponent<UIButton>();
			if(button)
				button.enabled = false;
			UIToggle toggle = newButton.GetComponent<UIToggle>();
			if(toggle)
				toggle.enabled = false;
			Transform select = newButton.transform.FindChild("Select");
			if(select)
				select.gameObject.SetActive(false);
		}
        buttonInstances.Add(newButton);
    }

    void SelectUserConfiguredLevel(string _userConfiguredLevelID)
    {
        loadColider.enabled = true;
        deleteColider.enabled = true;
        foreach (UIWidget w in loadWidgets.GetComponentsInChildren<UIWidget>())
        {
            w.alpha = 1f;
        }
        foreach (UIWidget w in deleteWidgets.GetComponentsInChildren<UIWidget>())
        {
            w.alpha = 1f;
        }
        int ucID = int.Parse(_userConfiguredLevelID);
        selectedLevel = ucID;
        UserConfiguredLevel ul = UserConfigured.instance.GetLevel(-1,ucID);
        // Scenario names go through Translate, while user level names are shown as stored.
        if (ul.isSzenario)
            labelName.text = SingletonComponent<Loka>.instance.Translate(ul.name);
        else
            labelName.text = ul.name;
        if (showSzenarios)
        {
            // In scenario mode a fixed timestamp built from a constant is shown instead of the
            // level's own time.
            labelDescription.text = SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_CREATEDATE") + ": " + System.DateTime.FromBinary(-8587987110386475025).ToString(SingletonComponent<Loka>.instance.GetTimeFormat());
        }
        else
        {
            labelDescription.text = SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_CREATEDATE") + ": " + ul.GetLocalizedTime();
        }

    }

    void LoadSelectedLevel()
    {
        if (selectedLevel == -1)
            return;
        if (showSzenarios)
        {
            // A scenario is not loaded directly: a copy, renamed with the "%_" prefix and no
            // longer marked as scenario, is added as a user level and its new ID is loaded. The
            // prefix hides it from the user list, and GUI_Loading deletes such levels when the
            // main menu reloads.
            UserConfiguredLevel uconlevel = UserConfigured.instance.GetLevel(-1, selectedLevel).Copy();
            uconlevel.name = "%_" + uconlevel.name;
            uconlevel.isSzenario = false;
            selectedLevel = UserConfigured.instance.AddUserConfiguredLevel(uconlevel);
        }
        SingletonComponent<Level>.instance.LoadLevel(-1, selectedLevel);
    }

    void DeleteSelected()
    {
        // Deletes, then rebuilds the screen through Init, which also clears the selection and
        // disables load and delete until another row is chosen; then saves.
        UserConfigured.instance.DeleteCustomLevel(selectedLevel);
        Init();
        UserConfigured.instance.Save();
    }
}
