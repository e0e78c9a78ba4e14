/*
 * Fills a scrollable NGUI grid with image buttons for frames of one effect type. The frames come
 * either from the full Settings catalogue or from the user-configured frames, chosen by
 * displaymode. AddContent picks the source and starts a coroutine. The coroutine clears the old
 * buttons, waits a frame, sets the matching tab, adds buttons, then waits another frame before
 * resetting the scroll view. Each button calls ButtonClickFromImageButton by name with its id as a
 * string, which stores lastSelectedID and opens the FrameInfo screen. lastDisplayedFrameType
 * remembers the type shown so that repeat requests are skipped unless forced.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_Configurator : SingletonComponent<GUI_Configurator> {

	public UITable tableContent;
    public UIGrid gridContent;

    public UIToggle toggleButtonFloor;
    public UIToggle toggleButtonHigh60;
    public UIToggle toggleButtonHigh100;
    public UIToggle toggleButtonHigh210;

    public UIScrollView dragablePanel;
    private List<GameObject> buttonInstances = new List<GameObject>();

    public string lastDisplayedFrameType = "floor";

    public UILabel toggleContentButtonLabel;

    public Displaymode displaymode;

    /// <summary>
    /// Holds a frameID in emptyframes mode and a userConfiguredFrameID in usercontent mode,
    /// matching the source the buttons were built from.
    /// </summary>
    public int lastSelectedID;

    /// <summary>
    /// Zero means the clip range has not been computed yet. Init sets it once, on its first call.
    /// </summary>
    private Vector4 cliprange = Vector3.zero;
    public enum Displaymode
    {
        usercontent,
        emptyframes
    };
    private void Init()
    {

        if (cliprange == Vector4.zero)
        {
			UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
			Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
            cliprange = dragablePanel.panel.clipRange;
            // Centres the clip on half the screen width in UI units and spans the full width. A
            // 1280-pixel camera with an adjustment of 0.5 gives x 320 and z 640.
            cliprange.x = uiCamera.pixelRect.width * uiRoot.pixelSizeAdjustment * 0.5f;
            cliprange.z = uiCamera.pixelRect.width * uiRoot.pixelSizeAdjustment;
            dragablePanel.panel.clipRange = cliprange;
        }

        ShowCorrectLabelContent();

        // Forced, so the grid is rebuilt even though the type matches the one last shown.
        AddContent(lastDisplayedFrameType, true);

        Singleton<TrackingManager>.Instance.TrackEvent("Enter Configurator", true);

    }
    private void AddContent(string _frameType)
    {
        AddContent(_frameType, false);
    }
    public void Refresh()
    {
        AddContent(lastDisplayedFrameType, true);
    }
    private void AddContent(string _frameType, bool forcenew)
    {

        // An unforced request for the type already recorded does nothing. The single-argument
        // overload depends on this.
        if ((!forcenew) && lastDisplayedFrameType == _frameType) return;
        if (displaymode == Displaymode.usercontent)
        {
            AddContentUserConfiguredCategory(_frameType);
        }
        else
        {
            AddContentCategory(_frameType);
        }

        lastDisplayedFrameType = _frameType;
        
    }

    private void SwitchDisplayMode(string _displayMode)
    {
        // Each call flips between the two modes, then relabels the toggle and forces a reload of
        // the current type.
        displaymode = (displaymode == Displaymode.emptyframes) ? Displaymode.usercontent : Displaymode.emptyframes;
        ShowCorrectLabelContent();
		AddContent(lastDisplayedFrameType, true);
    }

    private void ShowCorrectLabelContent()
    {

        if (displaymode == Displaymode.emptyframes)
        {
            toggleContentButtonLabel.text = Loka.instance.Translate("$_CONFIGURATOR_USERCONFIGURATED_BUTTON_SAVEDFRAMES");
       }
        else
        {
            toggleContentButtonLabel.text = Loka.instance.Translate("$_CONFIGURATOR_USERCONFIGURATED_BUTTON_NEWFRAME");
        }
    }

    private void AddContentUserConfiguredCategory(string _frameType)
    {

        // Enum.Parse throws if the string is not a Set_EffectType member name.
        StartCoroutine(AddContentUserConfiguredCategory((Set_EffectType)Enum.Parse(typeof(Set_EffectType), _frameType)));
    }

    private IEnumerator AddContentUserConfiguredCategory(Set_EffectType _shellType)
    {
        if (buttonInstances.Count > 0)
        {
            ClearContentTable();
            // Destroy takes effect at the end of the frame. Yielding once lets the old buttons go
            // before new ones are added to the grid.
            yield return null;

        }
        SeletCorrectTab(_shellType);

        int length = UserConfigured.instance.frames.Length;
        for (int i = 0; i < length; i++)
        {
			// User frames whose duplicateForUserConfiguratedLevelID is anything other than -1 are
			// left out of the list.
			if (UserConfigured.instance.frames[i].duplicateForUserConfiguratedLevelID != -1) continue;
            Set_Frame frame = Settings.instance.GetFrame(UserConfigured.instance.frames[i].frameID);

                // The floor tab also collects UNKNOWN, flameprojector and flameprojectorHeight
                // frames. The other tabs take only an exact type match.
                if (_shellType == Set_EffectType.floor)
                {

                    if (frame.shellType == Set_EffectType.floor || frame.shellType == Set_EffectType.UNKNOWN || frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight)
                    {
                        InstantiateImageButton(UserConfigured.instance.frames[i], UserConfigured.instance.frames[i].userConfiguredFrameID);

                    }

                }
                else if (frame.shellType == _shellType)
                {
                    InstantiateImageButton(UserConfigured.instance.frames[i], UserConfigured.instance.frames[i].userConfiguredFrameID);
                }

        }

        // The scroll view is reset one frame after the buttons are created, not in the same frame.
        yield return null;

        dragablePanel.ResetPosition();


    }
    private void AddContentCategory(string _shellType)
    {

        StartCoroutine(AddContentCategory((Set_EffectType)Enum.Parse(typeof(Set_EffectType), _shellType)));
    }

    private IEnumerator AddContentCategory(Set_EffectType _shellType)
    {
        if (buttonInstances.Count > 0)
        {
            ClearContentTable();
            yield return null;

        }
        SeletCorrectTab(_shellType);

        int length = Settings.instance.frames.Length;
		for (int i = 0; i < length; i++)
         {
            Set_Frame frame = Settings.instance.frames[i];

                if (_shellType == Set_EffectType.floor)
                {

                    if (frame.shellType == Set_EffectType.floor || frame.shellType == Set_EffectType.UNKNOWN || frame.shellType == Set_EffectType.flameprojector || frame.shellType == Set_EffectType.flameprojectorHeight)
                    {
                        InstantiateImageButton(frame, frame.frameID);

                    }

                }
                else if (frame.shellType == _shellType)
                {
                    InstantiateImageButton(frame, frame.frameID);
                }
         }


        yield return null;

        dragablePanel.ResetPosition();
    }

    void InstantiateImageButton(Set_Frame _frame, int _ID)
    {
        GameObject btn = NGUITools.AddChild(gridContent.gameObject, SingletonComponent<GUI_Helper>.instance.ImageButtonPrefab);
        GUI_ImageButton imgbutton = btn.GetComponent<GUI_ImageButton>();

        // The button sends the named method to this object with the id as a string.
        // ButtonClickFromImageButton parses it back.
        imgbutton.init(_frame, gameObject, "ButtonClickFromImageButton", _ID.ToString());
        buttonInstances.Add(btn);

        // The grid is laid out again after every single add, not once per batch.
        gridContent.Reposition();
    }
    void InstantiateImageButton(UserConfiguredFrame _ucf, int _ID)
    {
        GameObject btn = NGUITools.AddChild(gridContent.gameObject, SingletonComponent<GUI_Helper>.instance.ImageButtonPrefab);
        GUI_ImageButton imgbutton = btn.GetComponent<GUI_ImageButton>();

        imgbutton.init(_ucf, gameObject, "ButtonClickFromImageButton", _ID.ToString());
        buttonInstances.Add(btn);

        gridContent.Reposition();
    }

    void ClearContentTable()
    {

        int length = buttonInstances.Count;

        for (int i = 0; i < length; i++)
        {
            GameObject.Destroy(buttonInstances[i]);
        }

        // Clearing the list lets the next fill's Count check skip both clearing and the one-frame
        // wait.
        buttonInstances.Clear();
    }

    void ButtonClickFromImageButton(string _ID)
    {

        
        // int.Parse throws if the string is not numeric. Every id passed here comes from ToString
        // on an int.
        int id = int.Parse(_ID);
        lastSelectedID = id;

        if (displaymode == Displaymode.usercontent)
        {
            pelsara_PanelManager.ShowScreen("FrameInfo", "CenterPanel", true, false, false, false);
        }
        else
        {
            pelsara_PanelManager.ShowScreen("FrameInfo", "CenterPanel", true, false, false, false);
        }
    }

    private void SeletCorrectTab(Set_EffectType currenteffecttype)
    {
        // Exactly one tab is switched on when the type is floor, high60, high100 or high210; any
        // other type leaves all four off.
        if (currenteffecttype == Set_EffectType.floor) toggleButtonFloor.value = true; else toggleButtonFloor.value = false;
        if (currenteffecttype == Set_EffectType.high60) toggleButtonHigh60.value = true; else toggleButtonHigh60.value = false;
        if (currenteffecttype == Set_EffectType.high100) toggleButtonHigh100.value = true; else toggleButtonHigh100.value = false;
        if (currenteffecttype == Set_EffectType.high210) toggleButtonHigh210.value = true; else toggleButtonHigh210.value = false;
    }

    private void AfterShow()
    {
        pelsara_PanelManager.HideScreen("zwischenscreen", "", true, false, false);
    }
}
