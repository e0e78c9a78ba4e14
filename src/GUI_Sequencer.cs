/*
 * Runs the sequencer screen. It builds a scrolling song timeline from the level's song clip, made
 * of a waveform strip, a time ruler row, a camera row and a growing set of trigger rows, and next
 * to it a selection grid of buttons for placed fireworks or for cameras. A full rebuild starts at
 * BuildWaveForm. That method dims the play buttons and draws the waveform in slices of at most
 * 4096 pixels, then BuildScreen recreates the rows, the grid and the placed buttons from the
 * level's time triggers and camera settings. Every horizontal position uses one scale: pixels =
 * seconds × secondInPixel. Four lists track the live buttons, and the public Add/Delete methods
 * keep them in step with drag-and-drop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



/// <summary>
/// Singleton screen component. This class reaches its own songlength and secondInPixel through
/// SingletonComponent&lt;GUI_Sequencer&gt;.instance as well as directly.
/// </summary>
public class GUI_Sequencer : SingletonComponent<GUI_Sequencer>
{
    public UIButton sequencerButton;
    public UIButton sequencerButtonPause;
    public LoadingAnim sequencerAnimButton;
    public LoadingAnim sequencerAnimButtonPause;

    public GameObject linePrefab;
    public GameObject addLinePrefab;
    public GameObject waveLine;
    public GameObject ImageButtonSelectionPrefab;

    public UITable lineTable;
    public UITable alwaysLineTable;
    public DragParentRoot dragParentRootLineTable;
    public GameObject containerPrefab;
    /// <summary>
    /// Single-shot containers in the selection panel. One is made for each placed object whose
    /// frame's fuze speed is 0. AddContentUserConfiguredCategory rebuilds them, and
    /// UpdateContainers drops entries that have been destroyed.
    /// </summary>
    public List<GUI_SequencerContainer> containers = new List<GUI_SequencerContainer>();
    public UIScrollView dragPanelSelection;
    public UIScrollView dragPanelSequenceLine;
    public UIScrollView dragPanelSequenceAlwaysLine;

    /// <summary>
    /// Trigger rows inside lineTable. When they are built from empty, element 0 is the add-button
    /// row and the trigger rows follow, so lines.Count - 1 is the number of trigger rows. Time
    /// triggers pick their row by indexing this list with lineIndex. The ruler and camera rows are
    /// not kept here.
    /// </summary>
    public List<GameObject> lines = new List<GameObject>();
    /// <summary>
    /// Buttons currently shown in the selection grid. Drag-and-drop moves entries out of this list
    /// through DeleteFromselectionTableInstancesAndAddToTimeLine and AddToCameraLine.
    /// </summary>
    private List<GUI_ImageButtonSequencer> selectionTableInstances = new List<GUI_ImageButtonSequencer>();
    /// <summary>
    /// Buttons placed on trigger rows. SelectTrigger and UpdateLineWithTriggerID search this list,
    /// so a button must be here to be highlighted or moved.
    /// </summary>
    private List<GUI_ImageButtonSequencer> timeLineInstances = new List<GUI_ImageButtonSequencer>();
    /// <summary>
    /// Buttons placed on the camera row. UpdateCameraLine repositions them from the level's camera
    /// settings.
    /// </summary>
    private List<GUI_ImageButtonSequencer> cameraLineInsteances = new List<GUI_ImageButtonSequencer>();

    public UIStretch lineStrech;

    public UIAnchor backgroundAnchor;

    public UIAnchor topLinesAnchor;

    public UIAnchor topSnapAnchor;
    private UIAnchor addButtonAnchor;

    public GUI_SequencerSlider slider;

    public UIGrid selectionGrid;
    public UITexture waveFormTexture;
    /// <summary>
    /// Name of the clip the waveform was last drawn for. It starts as "-1" and this class only
    /// writes and logs it.
    /// </summary>
    private string waveFormGeneratedForSong = "-1";
    /// <summary>
    /// Waveform slices in left-to-right order, each at most 4096 pixels wide. The field is null
    /// until BuildWaveFormCo first runs, and AddWaveLine reads it.
    /// </summary>
    private List<Texture2D> waveTextures;
    private SelectionTableContent content;


    public Color[] containerColors;

    /// <summary>
    /// Trigger channels that already got a button in the current rebuild of the selection grid.
    /// IsTriggerChannelPlaced checks this list so the same channel is not shown twice.
    /// </summary>
    private List<int> placedTriggerChannels = new List<int>();


    public int greatesDistanceInLines = 180;

    /// <summary>
    /// Song length in seconds. It is refreshed from the clip before every build.
    /// </summary>
    public float songlength = 180;
    /// <summary>
    /// Horizontal scale in pixels per second. With the default 50, a trigger at 12.3 s sits at
    /// floor(615) = 615 pixels.
    /// </summary>
    public int secondInPixel = 50;
    public Camera cam;
    /// <summary>
    /// Channel from the last non-additional SelectTrigger call. Selecting the same channel twice in
    /// a row resets it to -1.
    /// </summary>
    private int lastTriggerSelect = -1;
    /// <summary>
    /// Chooses what the selection grid lists. ToggleCam flips it and then rebuilds the grid.
    /// </summary>
    private enum SelectionTableContent
    {
        fireworks, cameras
    }

    private List<int> selectedTrigger = new List<int>();// for coordination with echt track
    private List<int> usedContainers = new List<int>();// for coordination with echt track
    private GameObject cameraLine;

    public GameObject playbutton;
    public GameObject pausebutton;
    public GameObject saveing;

    public UILabel timeCode;

    public GameObject crossAim;

    public UIAnchor startTimeCalcAnchor;
    /// <summary>
    /// Set by BuildWaveForm. BuildScreen clears it so the placed trigger buttons are recreated once
    /// per full rebuild.
    /// </summary>
    private bool loading;
    public GUI_Sequencer()
    {

    }

    void Awake()
    {
    }

    void Init()
    {
        // Unity objects that have been destroyed compare equal to null, so this drops entries
        // whose buttons no longer exist.
        timeLineInstances.RemoveAll(item => item == null);

        CameraMovement.instance.EnableRenderTexCam();

        Debug.LogWarning("BUILDinit FROM Build");
        // InitScreen waits for the song clip and then only re-lays out rows that already exist; it
        // does not rebuild them.
        StartCoroutine(InitScreen());

        backgroundAnchor.enabled = true;
        lineStrech.enabled = true;
        // Tells the placement code that the sequencer is open; DeInit sets this back to false.
        Placement.instance.inSequencer = true;
        Singleton<TrackingManager>.Instance.TrackEvent("Enter Sequencer");
    }
    void AfterShow()
    {
        // Switches back from the render-texture camera that Init enabled.
        CameraMovement.instance.EnablePlacementCam();
    }
    /// <summary>
    /// Puts the play and pause buttons into a loading state: colliders off so they cannot be
    /// clicked, every child widget at half alpha, and the loading animations on. BuildWaveFormCo
    /// undoes each of these steps once the waveform is ready.
    /// </summary>
    public void ResetSequencerButton()
    {
        if (sequencerButton.collider)
        {
            sequencerButton.collider.enabled = false;
        }

        UIWidget[] buttonWidgets = sequencerButton.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < buttonWidgets.Length; i++)
        {
            var c = buttonWidgets[i].color;
            c.a = 0.5f;
            buttonWidgets[i].color = c;
            foreach (var widge in sequencerButton.GetComponentsInChildren<UIWidget>())
            {
                widge.alpha = 0.5f;
            }
        }



        if (sequencerButtonPause.collider)
        {
            sequencerButtonPause.collider.enabled = false;
        }

        UIWidget[] pauseButtonWidgets = sequencerButtonPause.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < pauseButtonWidgets.Length; i++)
        {
            var c = pauseButtonWidgets[i].color;
            c.a = 0.5f;
            pauseButtonWidgets[i].color = c;
            foreach (var widge in sequencerButtonPause.GetComponentsInChildren<UIWidget>())
            {
                widge.alpha = 0.5f;
            }
        }


        sequencerAnimButton.enabled = true;
        sequencerAnimButtonPause.enabled = true;
    }
    /// <summary>
    /// Entry point for a full rebuild. Setting loading makes BuildScreen recreate the placed
    /// trigger buttons. Clearing lines makes BuildSeqTimeLines create fresh rows, because it only
    /// adds rows when lines is empty.
    /// </summary>
    public void BuildWaveForm()
    {
        loading = true;
        DeleteLineTable();
        if (waveTextures != null)
        {
            waveTextures.Clear();//needed to stop use of references as duplicates
        }
        ResetSequencerButton();

        Debug.Log("Build Waveform: start");
        // Runs after the list has dropped its slice references, so textures from the previous song
        // can be unloaded as long as nothing else still holds them.
        Resources.UnloadUnusedAssets();
        StartCoroutine(BuildWaveFormCo());
    }



    private IEnumerator BuildWaveFormCo()
    {
        // Polls every 0.1 s until the level has a song clip; the length and the texture sizes
        // below all come from that clip.
        while (SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip == null)
        {
            yield return new WaitForSeconds(.1f);
        }

        Deb.Log("Build Wave Form " + SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip.name);

        songlength = SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip.length;
        Debug.Log("songtitle " + waveFormGeneratedForSong + " " + SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip.name);
        Debug.Log(songlength + " pixels " + ((SingletonComponent<GUI_Sequencer>.instance.songlength + 5) * SingletonComponent<GUI_Sequencer>.instance.secondInPixel));

        Debug.Log("really build it");
        //waveform
        waveFormGeneratedForSong = SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip.name;
        // The texture size is passed through static fields of DrawWaveFormOnTexture, so these
        // fields must be set before each GetWaveFormTexture call.
        DrawWaveFormOnTexture.height = 64;
        DrawWaveFormOnTexture.width = Mathf.CeilToInt(SingletonComponent<GUI_Sequencer>.instance.songlength * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
        int parts = 1;
        // Splits wide waveforms. Example: 200 s at 50 px/s is 10000 px, which gives parts =
        // ceil(10000 / 4096) = 3, with the first two slices 4096 px wide.
        if (DrawWaveFormOnTexture.width > 4096)//texture limit
        {
            parts = Mathf.CeilToInt(DrawWaveFormOnTexture.width / 4096f);
            DrawWaveFormOnTexture.width = 4096;
        }

        Debug.Log("Got Parts " + parts);

        waveTextures = new List<Texture2D>();
        for (int i = 0; i < parts; i++)
        {
            //last part has diff texture width
            if (i == parts - 1)
            {
                // The last slice takes the remainder: for 10000 px and i = 2, 10000 - 8192 = 1808
                // px.
                DrawWaveFormOnTexture.width = Mathf.CeilToInt(SingletonComponent<GUI_Sequencer>.instance.songlength * SingletonComponent<GUI_Sequencer>.instance.secondInPixel) - (i * 4096);
            }
            // Slices are drawn one at a time in order; the part index and the part count are
            // passed along with the clip.
            yield return StartCoroutine(DrawWaveFormOnTexture.GetWaveFormTexture(SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip, i, parts));

            // The drawn slice is read from the shared static stexture, so it is stored here before
            // the next call can replace it.
            waveTextures.Add(DrawWaveFormOnTexture.stexture);
        }
        // Started without being awaited, so the buttons below come back while the rows are still
        // being built.
        StartCoroutine(BuildScreen());
        Debug.Log("Finished building");


        if (sequencerButton.collider)
        {
            sequencerButton.collider.enabled = true;
        }



        UIWidget[] buttonWidgets = sequencerButton.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < buttonWidgets.Length; i++)
        {
            var c = buttonWidgets[i].color;
            c.a = 1;
            buttonWidgets[i].color = c;
            foreach (var widge in sequencerButton.GetComponentsInChildren<UIWidget>())
            {
                widge.alpha = 1;
            }
        }


        if (sequencerButtonPause.collider)
        {
            sequencerButtonPause.collider.enabled = true;
        }


        UIWidget[] pauseButtonWidgets = sequencerButtonPause.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < pauseButtonWidgets.Length; i++)
        {
            var c = pauseButtonWidgets[i].color;
            c.a = 1;
            pauseButtonWidgets[i].color = c;
            foreach (var widge in sequencerButtonPause.GetComponentsInChildren<UIWidget>())
            {
                widge.alpha = 1;
            }
        }
        sequencerAnimButton.enabled = false;
        sequencerAnimButtonPause.enabled = false;

        // Moves the playback slider back to x = 0, the start of the song.
        slider.transform.localPosition = new Vector3(0, slider.transform.localPosition.y, slider.transform.localPosition.z);
        yield return null;
    }


    /// <summary>
    /// Rebuilds the screen in a fixed order. The top rows come first because CreateCameraTimeLine
    /// adds buttons under cameraLine. The trigger rows come next because CreateTimeLine places
    /// buttons into lines by index. Each step is awaited, so a later step never sees a half-built
    /// earlier one.
    /// </summary>
    private IEnumerator BuildScreen()
    {
        while (SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip == null)
        {
            yield return new WaitForSeconds(.1f);
        }

        songlength = SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip.length;
        yield return StartCoroutine(BuildTopLines());
        yield return StartCoroutine(BuildSeqTimeLines());
        yield return StartCoroutine(AddContentUserConfiguredCategory());
        // Placed trigger buttons are recreated only after BuildWaveForm; camera buttons are
        // recreated on every run.
        if (loading)
        {
            loading = false;
            yield return StartCoroutine(CreateTimeLine());
        }
        yield return StartCoroutine(CreateCameraTimeLine());


        // Snaps every row back to x = 0, the time-zero column.
        foreach (var l in lines)
        {
            l.transform.localPosition = new Vector3(0, l.transform.localPosition.y, l.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Re-lays out rows that already exist when the sequencer is entered, then refreshes the
    /// selection grid. It needs cameraLine, the "002Camera" row and addButtonAnchor from an earlier
    /// build; before one, these fields are null.
    /// </summary>
    private IEnumerator InitScreen()
    {
        while (SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip == null)
        {
            yield return new WaitForSeconds(.1f);
        }

        songlength = SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip.length;
        yield return null;

        topLinesAnchor.enabled = true;

        dragPanelSequenceAlwaysLine.ResetPosition();
        alwaysLineTable.Reposition();
        cameraLine.transform.FindChild("Icon").gameObject.SetActive(true);

        topLinesAnchor.enabled = true;
        topSnapAnchor.enabled = true;



        // Looks the camera row up by the name AddLine gives it.
        GUI_SequenceLine seq = alwaysLineTable.transform.FindChild("002Camera").GetComponent<GUI_SequenceLine>();
        if (seq)
        {
            seq.anchor.enabled = true;
        }

        yield return null;
        // Placed buttons are switched off while the table repositions, so the layout is computed
        // from the rows without them. They are switched back on right after.
        List<GameObject> fireworks = new List<GameObject>();
        foreach (GameObject line in lines)
        {
            foreach (GUI_ImageButtonSequencer image in line.GetComponentsInChildren<GUI_ImageButtonSequencer>())
            {
                fireworks.Add(image.gameObject);
                image.gameObject.SetActive(false);
            }
        }
        lineTable.Reposition();
        dragPanelSequenceLine.ResetPosition();
        foreach (GameObject firework in fireworks)
        {
            firework.gameObject.SetActive(true);
        }

        addButtonAnchor.enabled = true;

        yield return StartCoroutine(AddContentUserConfiguredCategory());


        foreach (var l in lines)
        {
            l.transform.localPosition = new Vector3(0, l.transform.localPosition.y, l.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Public entry that runs the private grid-rebuild coroutine on this component.
    /// </summary>
    public void AddContentUserConfCategory()
    {
        Debug.LogWarning("BUILDaddremote FROM Build");
        StartCoroutine(AddContentUserConfiguredCategory());
    }

    /// <summary>
    /// Public entry that recreates the camera-row buttons from the level's camera settings.
    /// </summary>
    public void BuildCameraLine()
    {
        Debug.LogWarning("BUILDcameraremote FROM Build");
        StartCoroutine(CreateCameraTimeLine());
    }

    /// <summary>
    /// Recreates the fixed rows in alwaysLineTable: time ruler, camera row and waveform.
    /// </summary>
    private IEnumerator BuildTopLines()
    {
        DeleteAlwaysLineTable();
        // Destroy only takes effect at the end of the frame, so waiting one frame lets the old top
        // rows disappear before new ones are added.
        yield return null;

        greatesDistanceInLines = Screen.width * 2;
        // The ruler row is named from lines.Count, for example "000Line" when lines is empty.
        AddLine(true);
        AddLine(cameraLineObject: true);
        AddWaveLine();
        topLinesAnchor.enabled = true;
        dragPanelSequenceAlwaysLine.ResetPosition();
        alwaysLineTable.Reposition();
        cameraLine.transform.FindChild("Icon").gameObject.SetActive(true);

        topLinesAnchor.enabled = true;
        topSnapAnchor.enabled = true;

    }

    /// <summary>
    /// Creates trigger rows only when lines is empty: the add-button row first, then
    /// max(usedSequencerLines, 14) rows. Example: a stored 20 gives 20 rows, a stored 5 gives 14.
    /// </summary>
    private IEnumerator BuildSeqTimeLines()
    {
        greatesDistanceInLines = Screen.width * 2;
        if (lines.Count < 1)
        {
            AddLineAddButton();
            int lineCount = SingletonComponent<Level>.instance.userConfiguratedLevelref.usedSequencerLines > 14 ? SingletonComponent<Level>.instance.userConfiguratedLevelref.usedSequencerLines : 14;
            for (int i = 0; i < lineCount; i++)
            {
                AddLine();
            }
        }
        yield return null;
        List<GameObject> fireworks = new List<GameObject>();
        foreach (GameObject line in lines)
        {
            foreach (GUI_ImageButtonSequencer image in line.GetComponentsInChildren<GUI_ImageButtonSequencer>())
            {
                fireworks.Add(image.gameObject);
                image.gameObject.SetActive(false);
            }
        }
        lineTable.Reposition();
        foreach (GameObject firework in fireworks)
        {
            firework.gameObject.SetActive(true);
        }
        addButtonAnchor.enabled = true;
    }

    /// <summary>
    /// Does the work of BuildTopLines and BuildSeqTimeLines in one pass and then lays out both
    /// tables and both scroll panels.
    /// </summary>
    private IEnumerator BuildTimeLines()
    {
        DeleteAlwaysLineTable();
        yield return null;

        greatesDistanceInLines = Screen.width * 2;
        AddLine(true);
        AddLine(cameraLineObject: true);
        AddWaveLine();
        topLinesAnchor.enabled = true;


        if (lines.Count < 1)
        {
            AddLineAddButton();
            int lineCount = SingletonComponent<Level>.instance.userConfiguratedLevelref.usedSequencerLines > 14 ? SingletonComponent<Level>.instance.userConfiguratedLevelref.usedSequencerLines : 14;
            for (int i = 0; i < lineCount; i++)
            {
                AddLine();
            }
        }
        yield return null;
        List<GameObject> fireworks = new List<GameObject>();
        foreach (GameObject line in lines)
        {
            foreach (GUI_ImageButtonSequencer image in line.GetComponentsInChildren<GUI_ImageButtonSequencer>())
            {
                fireworks.Add(image.gameObject);
                image.gameObject.SetActive(false);
            }
        }

        dragPanelSequenceAlwaysLine.ResetPosition();
        lineTable.Reposition();
        alwaysLineTable.Reposition();
        lineTable.Reposition();
        dragPanelSequenceLine.ResetPosition();
        foreach (GameObject firework in fireworks)
        {
            firework.gameObject.SetActive(true);
        }

        cameraLine.transform.FindChild("Icon").gameObject.SetActive(true);

        topLinesAnchor.enabled = true;
        topSnapAnchor.enabled = true;
        addButtonAnchor.enabled = true;
    }


    /// <summary>
    /// Builds the waveform row from waveTextures, so BuildWaveFormCo must have filled that list
    /// first.
    /// </summary>
    private void AddWaveLine()
    {
        GameObject waveLineObject = NGUITools.AddChild(alwaysLineTable.gameObject, waveLine);
        waveLineObject.name = "001Wave";
        waveFormTexture = waveLineObject.transform.FindChild("Texture").GetComponent<UITexture>();
        if (waveFormTexture)
        {
            // With several slices, the row's own texture shows slice 0, and a copy of it is made
            // for each further slice.
            if (waveTextures.Count > 1)
            {
                waveFormTexture.width = 4096;
                waveFormTexture.mainTexture = waveTextures[0];
                for (int i = 1; i < waveTextures.Count; i++)
                {
                    GameObject go = Instantiate(waveFormTexture.gameObject) as GameObject;
                    if (go)
                    {
                        go.transform.parent = waveFormTexture.transform.parent;
                        // Each copy sits 4096 px to the right of the previous one, matching the
                        // slice widths used when drawing.
                        go.transform.localPosition = new Vector3(i * 4096, 0, 0);
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale = Vector3.one;
                        go.name = "Wave" + i;
                        UITexture sliceTexture = go.GetComponent<UITexture>();
                        if (sliceTexture)
                        {
                            if (i == waveTextures.Count - 1)//last waveform
                            {
                                // Same remainder width as the last slice drawn in BuildWaveFormCo.
                                sliceTexture.width = Mathf.CeilToInt(SingletonComponent<GUI_Sequencer>.instance.songlength * SingletonComponent<GUI_Sequencer>.instance.secondInPixel) - (i * 4096);
                            }
                            else
                            {
                                sliceTexture.width = 4096;
                            }
                            sliceTexture.mainTexture = waveTextures[i];
                        }
                    }
                }
                Debug.Log("clearing Wavetexture");
            }
            else
            {
                waveFormTexture.width = Mathf.CeilToInt(SingletonComponent<GUI_Sequencer>.instance.songlength * SingletonComponent<GUI_Sequencer>.instance.secondInPixel);
                // With one slice, stexture still holds the only texture that was drawn.
                waveFormTexture.mainTexture = DrawWaveFormOnTexture.stexture;
            }
        }
        else
        {
            Debug.Log("NOUITEXTURE");
        }
        // The row index is the current lines.Count, and the wave flag marks this row type.
        waveLineObject.GetComponent<GUI_SequenceLine>().init(lines.Count, wave: true);
    }

    /// <summary>
    /// Adds the add-button row as the first entry of lines. Its button message targets this object,
    /// so clicks on it are sent here; AddOneLine is the public method that adds a row. Its anchor
    /// is kept so later layout passes can enable it.
    /// </summary>
    private void AddLineAddButton()
    {
        GameObject go = NGUITools.AddChild(lineTable.gameObject, addLinePrefab);
        go.name = lines.Count.ToString("999") + "AddButton";
        go.GetComponent<GUI_SequenceLine>().init(lines.Count, _addbutton: true, cam: cam);
        addButtonAnchor = go.GetComponent<GUI_SequenceLine>().anchor;
        UIButtonMessageSS bms = go.GetComponent<UIButtonMessageSS>();
        if (bms)
        {
            bms.target = gameObject;
        }
        lines.Add(go);
        lineTable.Reposition();
    }

    public void AddOneLine()
    {

        List<GameObject> fireworks = new List<GameObject>();
        foreach (GameObject line in lines)
        {
            foreach (GUI_ImageButtonSequencer image in line.GetComponentsInChildren<GUI_ImageButtonSequencer>())
            {
                fireworks.Add(image.gameObject);
                image.gameObject.SetActive(false);
            }
        }

        // keep the view at the bottom of the sequencer after a new line is added
        dragPanelSequenceLine.contentPivot = UIWidget.Pivot.BottomLeft;

        // Adds a trigger row to lineTable and appends it to lines.
        AddLine();
        // Stored on the level so BuildSeqTimeLines rebuilds the same number of rows later: every
        // entry of lines but the add button.
        SingletonComponent<Level>.instance.userConfiguratedLevelref.usedSequencerLines = lines.Count - 1;
        lineTable.Reposition();
        dragPanelSequenceLine.ResetPosition();
        foreach (GameObject firework in fireworks)
        {
            firework.gameObject.SetActive(true);
        }

        foreach (var l in lines)
        {
            l.transform.localPosition = new Vector3(0, l.transform.localPosition.y, l.transform.localPosition.z);
        }
    }


    /// <summary>
    /// Creates one row from linePrefab. Trigger rows go into lineTable and are tracked in lines.
    /// The ruler row and the camera row go into alwaysLineTable and are not tracked. Every call
    /// re-lays out lineTable and snaps each tracked row to x = 0.
    /// </summary>
    private void AddLine(bool timelineobject = false, bool cameraLineObject = false)
    {
        GameObject lineObject;
        if (!timelineobject && !cameraLineObject)
        {
            lineObject = NGUITools.AddChild(lineTable.gameObject, linePrefab);
        }
        else
        {
            lineObject = NGUITools.AddChild(alwaysLineTable.gameObject, linePrefab);
        }
        // Named from the current count, so the row that becomes the fourth entry of lines is
        // called "003Line".
        lineObject.name = lines.Count.ToString("000") + "Line";
        lineObject.GetComponent<GUI_SequenceLine>().init(lines.Count, _cameraline: cameraLineObject, _timeline: timelineobject, cam: cam);
        UIDragScrollView drScrollview = lineObject.GetComponent<UIDragScrollView>();
        if (drScrollview)
        {
            // Drag-scrolling is turned off on the row itself.
            drScrollview.enabled = false;
        }
        if (timelineobject)
        {
            // The ruler row gets a SequencerTimeLine tied to the slider and becomes the container
            // for startTimeCalcAnchor.
            SequencerTimeLine stl = lineObject.AddComponent<SequencerTimeLine>();
            stl.CreateTimeLine(slider);
            startTimeCalcAnchor.container = lineObject;
        }
        else if (cameraLineObject)
        {
            lineObject.name = "002Camera";
            // Kept so InitScreen and CreateCameraTimeLine can reach the camera row directly.
            cameraLine = lineObject;
        }

        if (!timelineobject && !cameraLineObject)
        {
            lines.Add(lineObject);
        }


        lineTable.Reposition();
        dragPanelSequenceLine.ResetPosition();

        foreach (var l in lines)
        {
            l.transform.localPosition = new Vector3(0, l.transform.localPosition.y, l.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Rebuilds the selection grid for the current content: one call to InstantiateImageButton per
    /// placed object, or one button per camera marked selectableInSequencer. Containers are deleted
    /// and made again in the same pass.
    /// </summary>
    private IEnumerator AddContentUserConfiguredCategory()
    {
        if (selectionTableInstances.Count > 0)
        {
            ClearContentTable();
            // Waits a frame so the destroyed buttons are really gone before the grid is filled and
            // repositioned.
            yield return null;
        }
        DeleteContainers();

        placedTriggerChannels.Clear();  // reset the placed trigger channel for camera copy
        int length;
        int i;
        if (content == SelectionTableContent.fireworks)
        {
            length = SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects.Length;
            Deb.Log(length.ToString());
            for (i = 0; i < length; i++)
            {
                PlacedObject po = SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i];
                UserConfiguredFrame ucf = UserConfigured.instance.GetFrame(po.userConfiguredFrameID);
                Set_Frame setFrame = SingletonComponent<Settings>.instance.GetFrame(ucf.frameID);
                Deb.Log(ucf.triggerChannel[0].ToString());
                InstantiateImageButton(ucf, setFrame, SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i].placedObjectID);
            }
        }
        else if (content == SelectionTableContent.cameras)
        {
            length = SingletonComponent<CamMoveSwitcher>.instance.cams.Length;
            for (i = 0; i < length; i++)
            {
                if (SingletonComponent<CamMoveSwitcher>.instance.cams[i].selectableInSequencer)
                {
                    InstantiateImageButtonCam(SingletonComponent<CamMoveSwitcher>.instance.cams[i]);
                }
            }
        }
        selectionGrid.Reposition();
        dragPanelSelection.ResetPosition();
        // Refreshes and sorts the containers once all their buttons exist.
        UpdateContainers();
    }

    /// <summary>
    /// Click target for selection buttons. Its name is passed as a string to each button's init
    /// together with the frame id text, and that text arrives here as _ID and is parsed to an int.
    /// </summary>
    void clickfunctionname(string _ID)
    {
        SingletonComponent<GUI_InGameFrameInfo>.instance.SetID(Convert.ToInt32(_ID));
        pelsara_PanelManager.ShowScreen("InGameFrameInfo", "CenterPanel");
    }

    /// <summary>
    /// Adds selection buttons for one placed object. A frame whose fuze speed is not 0, or any
    /// flame projector, gets one button for the whole frame on channel 0. Otherwise the frame gets
    /// a container plus one button per filled pipe. A channel that already has a button or a time
    /// trigger is skipped.
    /// </summary>
    private void InstantiateImageButton(UserConfiguredFrame _ucf, Set_Frame _Frame, int _placedObjectID)
    {
        Set_Fuze F = SingletonComponent<Settings>.instance.GetFuze(_ucf.fuzeIDOverride);

        if (F.speed != 0 || _Frame.shellType == Set_EffectType.flameprojector || _Frame.shellType == Set_EffectType.flameprojectorHeight)
        {
            // A channel already shown in this rebuild, or already used by a time trigger, gets no
            // second button. Flame projectors skip this check and always get one.
            if (!IsTriggerChannelPlaced(_ucf.triggerChannel[0]) || _Frame.shellType == Set_EffectType.flameprojector || _Frame.shellType == Set_EffectType.flameprojectorHeight)
            {
                //create single image
                GameObject go = NGUITools.AddChild(selectionGrid.gameObject, ImageButtonSelectionPrefab);
                // Example name: placed object 42 gives "0042" followed by the frame name.
                go.name = _placedObjectID.ToString("0000") + _ucf.name;

                GUI_ImageButtonSequencer gibs = go.GetComponent<GUI_ImageButtonSequencer>();
                gibs.init(_ucf, _Frame, F, gameObject, "clickfunctionname", _ucf.userConfiguredFrameID.ToString(), _placedObjectID);
                selectionTableInstances.Add(gibs);

                // Flame projector channels are not recorded, so they never block later buttons.
                if (_Frame.shellType != Set_EffectType.flameprojector && _Frame.shellType != Set_EffectType.flameprojectorHeight)
                {
                    placedTriggerChannels.Add(_ucf.triggerChannel[0]);
                }

                // Restores the highlight for channels that are already selected.
                if (selectedTrigger.Contains(gibs.userConfiguredFrame.triggerChannel[gibs.index]))
                {
                    gibs.SetHighLight(true);
                }
                else
                {
                    gibs.SetHighLight(false);
                }
            }
        }
        else //single shot
        {

            #region SingleShotContainer
            // The container is added under the selection scroll panel, not inside the grid.
            GameObject go = NGUITools.AddChild(dragPanelSelection.gameObject, containerPrefab);
            GUI_SequencerContainer gsc = go.GetComponent<GUI_SequencerContainer>();
            containers.Add(gsc);
            AddNewSingleShot(_ucf.userConfiguredFrameID);
            // The container's group number is the frame id's position in usedContainers.
            gsc.Init(_ucf.name, _ucf.userConfiguredFrameID, usedContainers.IndexOf(_ucf.userConfiguredFrameID));
            #endregion


            // This branch is reached only when the fuze speed is 0 and the frame is neither flame
            // type, so this test sends cone frames to the cone loop and every other frame to the
            // shell loop.
            if ((_Frame.shellType != Set_EffectType.cone && _Frame.shellType != Set_EffectType.flameprojector) ||
                (_Frame.shellType == Set_EffectType.flameprojectorHeight))
            {
                for (int i = 0; i < _ucf.populatedPipeUserConfiguredShellID.Length; i++)
                {
                    // -1 marks an empty pipe, which gets no button.
                    if (_ucf.populatedPipeUserConfiguredShellID[i] == -1)
                    {
                        continue;
                    }
                    if (!IsTriggerChannelPlaced(_ucf.triggerChannel[i]) || _Frame.shellType == Set_EffectType.flameprojector || _Frame.shellType == Set_EffectType.flameprojectorHeight)
                    {
                        GameObject go2 = NGUITools.AddChild(selectionGrid.gameObject, ImageButtonSelectionPrefab);
                        // The button stays a child of the grid; the container only records its
                        // transform.
                        gsc.transformsinside.Add(go2.transform);

                        GUI_ImageButtonSequencer gibs = go2.GetComponent<GUI_ImageButtonSequencer>();
                        gibs.groupNumber = usedContainers.IndexOf(_ucf.userConfiguredFrameID);
                        UserConfiguredShell UCS = UserConfigured.instance.GetShell(_ucf.populatedPipeUserConfiguredShellID[i]);
                        go2.name = _placedObjectID.ToString("0000") + _ucf.name + Util.GetIntToStringDigitsWide(i, 3);
                        Set_Shell S = SingletonComponent<Settings>.instance.GetShell(UCS.shellID);
                        if (_Frame.shellType != Set_EffectType.flameprojector && _Frame.shellType != Set_EffectType.flameprojectorHeight)
                        {
                            placedTriggerChannels.Add(_ucf.triggerChannel[i]);
                        }

                        // Initialised with the pipe index i, so gibs.index selects this pipe's
                        // trigger channel.
                        gibs.init(_ucf, i, UCS, S, gameObject, "clickfunctionname", _ucf.userConfiguredFrameID.ToString(), _placedObjectID);
                        selectionTableInstances.Add(gibs);

                        if (selectedTrigger.Contains(gibs.userConfiguredFrame.triggerChannel[gibs.index]))
                        {
                            gibs.SetHighLight(true);
                        }
                        else
                        {
                            gibs.SetHighLight(false);
                        }
                    }
                }
                // Run after each object so the new container reflects its buttons.
                UpdateContainers();
            }
            else
            {
                for (int i = 0; i < _ucf.populatedPipeUserConfiguredConeID.Length; i++)
                {
                    if (_ucf.populatedPipeUserConfiguredConeID[i] == -1)
                    {
                        continue;
                    }
                    if (!IsTriggerChannelPlaced(_ucf.triggerChannel[i]) || _Frame.shellType == Set_EffectType.flameprojector || _Frame.shellType == Set_EffectType.flameprojectorHeight)
                    {
                        GameObject go2 = NGUITools.AddChild(selectionGrid.gameObject, ImageButtonSelectionPrefab);
                        gsc.transformsinside.Add(go2.transform);
                        GUI_ImageButtonSequencer gibs = go2.GetComponent<GUI_ImageButtonSequencer>();
                        gibs.groupNumber = usedContainers.IndexOf(_ucf.userConfiguredFrameID);
                        UserConfiguredCone UCC = UserConfigured.instance.GetCone(_ucf.populatedPipeUserConfiguredConeID[i]);
                        go2.name = _placedObjectID.ToString("0000") + _ucf.name + Util.GetIntToStringDigitsWide(i, 3);
                        Set_Cone S = SingletonComponent<Settings>.instance.GetCone(UCC.coneID);
                        if (_Frame.shellType != Set_EffectType.flameprojector && _Frame.shellType != Set_EffectType.flameprojectorHeight)
                        {
                            placedTriggerChannels.Add(_ucf.triggerChannel[i]);
                        }
                        gibs.init(_ucf, _Frame, i, UCC, S, gameObject, "clickfunctionname", _ucf.userConfiguredFrameID.ToString(), _placedObjectID);
                        selectionTableInstances.Add(gibs);


                        if (selectedTrigger.Contains(gibs.userConfiguredFrame.triggerChannel[gibs.index]))
                        {
                            gibs.SetHighLight(true);
                        }
                        else
                        {
                            gibs.SetHighLight(false);
                        }
                    }
                }
                UpdateContainers();
            }
        }
    }

    /// <summary>
    /// Registers a frame id once. Its position is the group number. Example: ids 7, 3, 7 give 7 → 0
    /// and 3 → 1. Nothing in this class clears the list, so group numbers keep their values across
    /// rebuilds.
    /// </summary>
    private void AddNewSingleShot(int singleShotId)
    {
        if (!usedContainers.Contains(singleShotId))
        {
            usedContainers.Add(singleShotId);
        }
    }

    /// <summary>
    /// Camera buttons are named by camera id and initialised with -1 because they are not yet
    /// placed on the camera row.
    /// </summary>
    private void InstantiateImageButtonCam(Cam _C)
    {
        GameObject go = NGUITools.AddChild(selectionGrid.gameObject, ImageButtonSelectionPrefab);
        go.name = _C.cameraID.ToString();
        GUI_ImageButtonSequencer gibs = go.GetComponent<GUI_ImageButtonSequencer>();
        gibs.init(_C, gameObject, -1);
        selectionTableInstances.Add(gibs);
    }


    /// <summary>
    /// Recreates the placed trigger buttons from the level's time triggers, one button per trigger
    /// on row lines[lineIndex].
    /// </summary>
    public IEnumerator CreateTimeLine()
    {
        ClearTimeLine();
        // Lets the buttons destroyed by ClearTimeLine go away before the new ones are made.
        yield return null;
        int length = SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers.Length;
        for (int i = 0; i < length; i++)
        {
            UserConfiguredTimeTrigger uctt = SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i];
            GameObject go = NGUITools.AddChild(lines[uctt.lineIndex], ImageButtonSelectionPrefab);
            Transform T = go.transform;
            // z is -1 (zero minus forward), which sets the buttons slightly forward of their row.
            Vector3 pos = Vector3.zero - Vector3.forward;
            // Example: startTime 12.3 s × 50 px gives x = 615.
            pos.x = Mathf.Floor(uctt.startTime * secondInPixel);
            T.localPosition = pos;


            GUI_ImageButtonSequencer gibs = go.GetComponent<GUI_ImageButtonSequencer>();
            UserConfiguredFrame ucf = UserConfigured.instance.GetFrame(uctt.userConfiguredFrameID);
            // Single-shot frames share the group number used by their selection container.
            if (SingletonComponent<Settings>.instance.GetFuze(ucf.fuzeIDOverride).speed == 0)
            {
                AddNewSingleShot(ucf.userConfiguredFrameID);
                gibs.groupNumber = usedContainers.IndexOf(ucf.userConfiguredFrameID);
            }
            Set_Frame sf = SingletonComponent<Settings>.instance.GetFrame(ucf.frameID);

            // The button type follows the trigger: a cone if a cone id is set, otherwise a shell
            // if a shell id is set, otherwise the whole frame.
            if (SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].userConfiguredConeID != -1)
            {
                gibs.init(ucf, sf, SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].pipeIndex,
                    UserConfigured.instance.GetCone(SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].userConfiguredConeID),
                    SingletonComponent<Settings>.instance.GetCone(
                    UserConfigured.instance.GetCone(SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].userConfiguredConeID).coneID), null, string.Empty, string.Empty
                    , SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].placedObjectID);
            }
            else if (SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].userConfiguredShellID != -1)
            {
                gibs.init(ucf, SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].pipeIndex,
                    UserConfigured.instance.GetShell(SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].userConfiguredShellID),
                    SingletonComponent<Settings>.instance.GetShell(
                    UserConfigured.instance.GetShell(SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].userConfiguredShellID).shellID), null, string.Empty, string.Empty
                    , SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].placedObjectID);
            }
            else
            {
                gibs.init(ucf, sf, SingletonComponent<Settings>.instance.GetFuze(ucf.fuzeIDOverride), gameObject, "clickfunctionname", ucf.userConfiguredFrameID.ToString(), uctt.placedObjectID);
            }
            // Links the button to its trigger so UpdateLineWithTriggerID can find it.
            gibs.triggerid = uctt.timeTriggerID;
            gibs.ToggleLineViewImageButtonView(true, false);
            timeLineInstances.Add(gibs);

            DragDropItem_SequenceSelection_SelteRia ddisss = go.GetComponent<DragDropItem_SequenceSelection_SelteRia>();
            // Marks the drag item as already sitting on a row.
            ddisss.inLine = true;
            ddisss.wasDragging = false;


            if (selectedTrigger.Contains(gibs.userConfiguredFrame.triggerChannel[gibs.index]))
            {
                gibs.SetHighLight(true);
            }
            else
            {
                gibs.SetHighLight(false);
            }
        }
    }

    /// <summary>
    /// Recreates the camera-row buttons from the level's camera settings, so cameraLine must exist
    /// before this runs.
    /// </summary>
    public IEnumerator CreateCameraTimeLine()
    {
        DeleteCameraTable();

        yield return null;
        int length = SingletonComponent<Level>.instance.userConfiguratedLevelref.cameraTimeSettings.Length;
        for (int i = 0; i < length; i++)
        {
            UserConfiguredCameraSetting uccs = SingletonComponent<Level>.instance.userConfiguratedLevelref.cameraTimeSettings[i];
            GameObject go = NGUITools.AddChild(cameraLine, ImageButtonSelectionPrefab);
            Transform T = go.transform;
            Vector3 pos = Vector3.zero - Vector3.forward;
            pos.x = Mathf.Floor(uccs.startTime * secondInPixel);
            T.localPosition = pos;


            GUI_ImageButtonSequencer gibs = go.GetComponent<GUI_ImageButtonSequencer>();

            // The camera is looked up by the stored name, and the button gets the setting's id.
            Cam C = SingletonComponent<CamMoveSwitcher>.instance.GetCameByName(uccs.name);
            gibs.init(C, gameObject, SingletonComponent<Level>.instance.userConfiguratedLevelref.cameraTimeSettings[i].cameraSettingID);
            gibs.ToggleLineViewImageButtonView(true, false);
            gibs.name += "CameraChild";
            cameraLineInsteances.Add(gibs);

            DragDropItem_SequenceSelection_SelteRia ddisss = go.GetComponent<DragDropItem_SequenceSelection_SelteRia>();
            ddisss.inLine = true;
            ddisss.wasDragging = false;
        }
    }

    /// <summary>
    /// Switches the render-texture camera to the given id. Convert.ToInt32 throws a FormatException
    /// on text that is not a number.
    /// </summary>
    private void SetCam(string id)
    {
        crossAim.SetActive(false);
        int iid = Convert.ToInt32(id);
        Debug.Log("Camera " + id);
        CameraMovement.instance.SetRenderTexCamToCam(iid);

    }

    public void CrossAim(bool enable)
    {
        crossAim.SetActive(enable);
    }


    /// <summary>
    /// Moves each camera-row button to the start time stored in the level's camera setting and
    /// refreshes its line sprites.
    /// </summary>
    public void UpdateCameraLine()
    {
        int length = cameraLineInsteances.Count;
        for (int i = 0; i < length; i++)
        {
            GUI_ImageButtonSequencer gibs = cameraLineInsteances[i].GetComponent<GUI_ImageButtonSequencer>();
            UserConfiguredCameraSetting uccs = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetCam(gibs.camid);
            Vector3 pos = Vector3.zero - Vector3.forward;
            pos.x = Mathf.Floor(uccs.startTime * secondInPixel);
            gibs.cachedTransform.localPosition = pos;
            gibs.SetLineSpriteWidths();//update Start and End Time for this
        }
    }

    /// <summary>
    /// Moves a dropped button from the grid list to the trigger-row list, adding it at most once.
    /// Flame projectors always get a selection button, so the grid is rebuilt to show a fresh one.
    /// </summary>
    public void DeleteFromselectionTableInstancesAndAddToTimeLine(GUI_ImageButtonSequencer _instance)
    {
        for (int i = selectionTableInstances.Count - 1; i >= 0; i--)
        {
            if (selectionTableInstances[i] == _instance)
            {
                selectionTableInstances.RemoveAt(i);
            }
        }
        Deb.Log("DeleteFromselectionTableInstancesAndAddToTimeLine");
        if (!timeLineInstances.Contains(_instance))
        {
            timeLineInstances.Add(_instance);
        }

        if (SingletonComponent<Settings>.instance.GetFrame(_instance.userConfiguredFrame.frameID).shellType == Set_EffectType.flameprojector ||
            SingletonComponent<Settings>.instance.GetFrame(_instance.userConfiguredFrame.frameID).shellType == Set_EffectType.flameprojectorHeight)
        {
            Debug.LogWarning("BUILDadddelete FROM Build");
            StartCoroutine(AddContentUserConfiguredCategory());
        }
    }

    /// <summary>
    /// Moves a dropped button from the grid list to the camera-row list, adding it at most once.
    /// </summary>
    public void AddToCameraLine(GUI_ImageButtonSequencer _instance)
    {
        for (int i = selectionTableInstances.Count - 1; i >= 0; i--)
        {
            if (selectionTableInstances[i] == _instance)
            {
                selectionTableInstances.RemoveAt(i);
            }
        }

        if (!cameraLineInsteances.Contains(_instance))
        {
            cameraLineInsteances.Add(_instance);
        }
    }

    /// <summary>
    /// Removes the last matching entry from the trigger-row list and returns true; it returns false
    /// if the button is not in the list. The object itself is not destroyed.
    /// </summary>
    public bool DeleteFromTimeLine(GUI_ImageButtonSequencer _instance)
    {
        Debug.Log("Delete From timeline");
        Deb.Log(timeLineInstances.Count.ToString());
        for (int i = timeLineInstances.Count - 1; i >= 0; i--)
        {
            if (timeLineInstances[i] == _instance)
            {
                Deb.Log("Found");
                timeLineInstances.RemoveAt(i);
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Same as DeleteFromTimeLine, but for camera-row buttons.
    /// </summary>
    public bool DeleteFromCameraLine(GUI_ImageButtonSequencer _instance)
    {
        for (int i = cameraLineInsteances.Count - 1; i >= 0; i--)
        {
            if (cameraLineInsteances[i] == _instance)
            {
                cameraLineInsteances.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    private void ClearContentTable()
    {
        int length = selectionTableInstances.Count;
        for (int i = 0; i < length; i++)
        {
            // Unity's null check skips buttons that were already destroyed.
            if (selectionTableInstances[i] && selectionTableInstances[i].gameObject)
            {
                Destroy(selectionTableInstances[i].gameObject);

            }
        }
        selectionTableInstances.Clear();
    }

    private void ClearTimeLine()
    {
        int length = timeLineInstances.Count;
        for (int i = 0; i < length; i++)
        {
            if (timeLineInstances[i] && timeLineInstances[i].gameObject)
            {
                Destroy(timeLineInstances[i].gameObject);
            }
        }
        timeLineInstances.Clear();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the child count and the GetChild indices
    /// stay valid for the whole loop.
    /// </summary>
    public void DeleteAlwaysLineTable()
    {
        int length = alwaysLineTable.transform.childCount;
        for (int i = 0; i < length; i++)
        {
            Destroy(alwaysLineTable.transform.GetChild(i).gameObject);
        }

    }
    public void DeleteLineTable()
    {
        int length = lines.Count;
        for (int i = 0; i < length; i++)
        {
            Destroy(lines[i]);
        }
        lines.Clear();

    }
    public void DeleteCameraTable()
    {
        int length = cameraLineInsteances.Count;
        for (int i = 0; i < length; i++)
        {
            if (cameraLineInsteances[i] != null)
            {
                Destroy(cameraLineInsteances[i].gameObject);
            }
        }
        cameraLineInsteances.Clear();
    }

    /// <summary>
    /// A channel counts as placed if it already has a button in this grid rebuild or if any time
    /// trigger of the level uses it.
    /// </summary>
    private bool IsTriggerChannelPlaced(int _triggerChannel)
    {
        int length = placedTriggerChannels.Count;
        for (int i = 0; i < length; i++)
        {
            if (placedTriggerChannels[i] == _triggerChannel)
            {
                return true;
            }
        }

        length = SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers.Length;
        for (int i = 0; i < length; i++)
        {
            if (SingletonComponent<Level>.instance.userConfiguratedLevelref.timeTriggers[i].triggerChannel == _triggerChannel)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Highlights every button on the given channel and points the placement camera at the placed
    /// object using it. Without _additional, the previous selection is cleared and other buttons
    /// are un-highlighted; with it, earlier highlights stay.
    /// </summary>
    public void SelectTrigger(int _triggerChannel, bool _additional = false)
    {
        if (!_additional)
        {
            selectedTrigger.Clear();
        }
        bool allreadyOn = false;
        if (!_additional)
        {
            // Selecting the same channel twice in a row resets lastTriggerSelect to -1.
            if (lastTriggerSelect == _triggerChannel)
            {
                lastTriggerSelect = -1;

            }
            else
            {
                lastTriggerSelect = _triggerChannel;
            }
        }
        selectedTrigger.Add(_triggerChannel);
        int length = timeLineInstances.Count;
        for (int i = 0; i < length; i++)
        {
            if (_triggerChannel == timeLineInstances[i].userConfiguredFrame.triggerChannel[timeLineInstances[i].index] && !allreadyOn)
            {
                timeLineInstances[i].SetHighLight(true);
            }
            else if (!_additional)
            {
                timeLineInstances[i].SetHighLight(false);
            }
        }
        length = selectionTableInstances.Count;
        for (int i = 0; i < length; i++)
        {

            // Camera buttons have no trigger channel, so the grid is only checked while it lists
            // fireworks.
            if (content != SelectionTableContent.fireworks)
            {
                break;
            }
            if (_triggerChannel == selectionTableInstances[i].userConfiguredFrame.triggerChannel[selectionTableInstances[i].index] && !allreadyOn)
            {
                selectionTableInstances[i].SetHighLight(true);
            }
            else if (!_additional)
            {
                selectionTableInstances[i].SetHighLight(false);
            }
        }
        length = SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects.Length;
        for (int i = 0; i < length; i++)
        {
            // Each placed object's channels are scanned. On the first match the cross-aim is
            // shown, the camera moves to the object and the object's marker is shown.
            UserConfiguredFrame UF = UserConfigured.instance.GetFrame(SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i].userConfiguredFrameID);
            int lengths = UF.triggerChannel.Length;
            for (int j = 0; j < lengths; j++)
            {
                // Before a match, non-matching channels hide the marker. Example: channels [4, 9]
                // with 9 selected hide it at 4 and show it at 9. When several objects match, the
                // camera ends at the last one.
                if (UF.triggerChannel[j] == _triggerChannel && !allreadyOn)
                {
                    crossAim.SetActive(true);
                    CameraMovement.instance.SetPlacementCameraPos(SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i].instance.transform.position, SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i].instance.placedObject.placementArea);
                    SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i].instance.goSelectionMarker.transform.position = SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i].instance.transform.position;
                    SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i].instance.goSelectionMarker.SetActive(true);
                    break;
                }
                else if (!_additional)
                {
                    SingletonComponent<Level>.instance.userConfiguratedLevelref.placedObjects[i].instance.goSelectionMarker.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Moves the first trigger-row button with this trigger id. Unlike CreateTimeLine, x is not
    /// floored, so 12.345 s × 50 gives 617.25.
    /// </summary>
    public void UpdateLineWithTriggerID(UserConfiguredTimeTrigger _uctt)
    {
        foreach (var l in timeLineInstances)
        {
            if (l.triggerid == _uctt.timeTriggerID)
            {
                Transform T2 = l.cachedTransform;
                Vector3 pos = Vector3.zero - Vector3.forward;
                pos.x = _uctt.startTime * secondInPixel;
                T2.localPosition = pos;
                return;
            }
        }
    }

    public void ToggleCam()
    {
        // Switches between fireworks and cameras, then rebuilds the grid.
        content = content == SelectionTableContent.fireworks ? SelectionTableContent.cameras : SelectionTableContent.fireworks;
        AddContentUserConfCategory();
    }

    // save level button within sequencer
    void SaveLevel()
    {
        pelsara_PanelManager.ShowScreen("SaveLevel");
    }

    // exit to menu button within sequencer
    void ToMenu()
    {
        SingletonComponent<GUI_Loading>.instance.LoadMain();
    }

    /// <summary>
    /// Walks backwards so removing a destroyed entry does not shift entries still to be visited.
    /// The list is sorted afterwards.
    /// </summary>
    public void UpdateContainers()
    {
        int length = containers.Count;
        for (int i = length - 1; i >= 0; i--)
        {
            if (containers[i] != null)
            {
                containers[i].UpdateContainer();
            }
            else
            {
                containers.RemoveAt(i);
            }

        }
        containers.Sort(new ContainerSort());
    }
    public void DeleteContainers()
    {
        int length = containers.Count;
        for (int i = 0; i < length; i++)
        {
            if (containers[i] != null)
            {
                Destroy(containers[i].gameObject);
            }
        }
        containers.Clear();
    }

    /// <summary>
    /// Removes the button's transform from every container that still exists.
    /// </summary>
    public void DeleteDromContainer(GUI_ImageButtonSequencer gibs)
    {
        Debug.Log("Deleteing from container");
        int length = containers.Count;
        for (int i = 0; i < length; i++)
        {
            if (containers[i] != null)
            {
                containers[i].transformsinside.Remove(gibs.cachedTransform);
            }
        }

    }
    /// <summary>
    /// Destroys the buttons of the first container whose íd matches, and every grid button for that
    /// frame, then prunes both lists.
    /// </summary>
    public void DeleteFromSelection(int userConfiguredFrameID)
    {
        Debug.Log("Deleteing from selection");
        foreach (GUI_SequencerContainer gsc in containers)
        {
            if (gsc.íd == userConfiguredFrameID)
            {
                foreach (Transform child in gsc.transformsinside)
                {
                    Destroy(child.gameObject);
                }
                break;
            }
        }
        foreach (GUI_ImageButtonSequencer gibs in selectionTableInstances)
        {
            if (gibs.userConfiguredFrame.userConfiguredFrameID == userConfiguredFrameID)
            {
                Destroy(gibs.transform.gameObject);
            }
        }
        containers.RemoveAll(item => item == null);
        // Destroyed buttons only turn null at the end of the frame, so they are taken out by their
        // rack.
        selectionTableInstances.RemoveAll(item => item == null || item.userConfiguredFrame.userConfiguredFrameID == userConfiguredFrameID);

    }
    /// <summary>
    /// Destroys every trigger-row button for this frame and prunes those entries and any destroyed
    /// ones from the list.
    /// </summary>
    public void DeleteFromTime(int userConfiguredFrameID)
    {
        Debug.Log("Deleteing from Time");
        foreach (GUI_ImageButtonSequencer gibs in timeLineInstances)
        {
            if (gibs.userConfiguredFrame.userConfiguredFrameID == userConfiguredFrameID)
            {
                if (gibs && gibs.gameObject)
                {
                    Destroy(gibs.gameObject);
                }
            }
        }
        timeLineInstances.RemoveAll(item => item == null || item.userConfiguredFrame.userConfiguredFrameID == userConfiguredFrameID);
    }

    /// <summary>
    /// Leaves the sequencer: restores the scroll pivot that AddOneLine switched to bottom-left,
    /// clears inSequencer, and stops any song playback with the same UI reset that Playback uses.
    /// </summary>
    void DeInit()
    {
        dragPanelSequenceLine.contentPivot = UIWidget.Pivot.TopLeft;
        
        
        Placement.instance.inSequencer = false;
        if (SingletonComponent<LevelSpecificInstances>.instance.audioSource.isPlaying)
        {
            SingletonComponent<LevelSpecificInstances>.instance.audioSource.Stop();
            playbutton.SetActive(true);
            pausebutton.SetActive(false);
            SingletonComponent<BackGoundSound>.instance.PlayPlacementBackGround();
            playbackInProgress = false;
        }
    }
    private bool playbackInProgress;
    /// <summary>
    /// Toggles song playback. Stopping also restores the play button and the background music.
    /// Starting plays the song once from the slider's time and stops the background music.
    /// </summary>
    void Playback()
    {
        if (SingletonComponent<LevelSpecificInstances>.instance.audioSource.isPlaying)
        {
            SingletonComponent<LevelSpecificInstances>.instance.audioSource.Stop();
            SingletonComponent<BackGoundSound>.instance.PlayPlacementBackGround();
            playbackInProgress = false;
            playbutton.SetActive(true);
            pausebutton.SetActive(false);

        }
        else
        {
            SingletonComponent<LevelSpecificInstances>.instance.audioSource.Stop();
            SingletonComponent<LevelSpecificInstances>.instance.audioSource.clip = SingletonComponent<Level>.instance.userConfiguratedLevelref.songClip;
            // Starts from the slider's position, so playback resumes wherever the slider was left.
            SingletonComponent<LevelSpecificInstances>.instance.audioSource.time = slider.GetTime();
            SingletonComponent<LevelSpecificInstances>.instance.audioSource.loop = false;
            SingletonComponent<LevelSpecificInstances>.instance.audioSource.Play();
            SingletonComponent<BackGoundSound>.instance.Stop();
            playbackInProgress = true;
            playbutton.SetActive(false);
            pausebutton.SetActive(true);
        }
    }

    void Update()
    {
        // Space toggles playback unless the saving view is shown or the sequencer button is
        // hidden.
        if (Input.GetKeyDown(KeyCode.Space) && !saveing.activeInHierarchy && sequencerButton.gameObject.activeInHierarchy)
        {
            Playback();
        }

        if (playbackInProgress)
        {
            // The clip ending on its own is detected here and resets the buttons and music as a
            // stop would.
            if (!SingletonComponent<LevelSpecificInstances>.instance.audioSource.isPlaying)
            {
                playbackInProgress = false;
                playbutton.SetActive(true);
                pausebutton.SetActive(false);
                SingletonComponent<BackGoundSound>.instance.PlayPlacementBackGround();
            }
            else
            {
                SetSliderPosition();
            }
        }



        // Example: 75.25 s shows as 01:15:250 (75 / 60 = 1, 75 mod 60 = 15, 0.25 × 1000 = 250).
        // The millisecond part is clamped to 999, and a negative time leaves the label unchanged.
        float time = slider.GetTime();

        if (time >= 0)
        {
            timeCode.text = String.Format("{0:00}:{1:00}:{2:000}",
                (int)time / 60,
                Mathf.Floor(time % 60),
                ((time - Mathf.Floor(time)) * 1000) < 1000 ? Mathf.Floor((time - Mathf.Floor(time)) * 1000) : 999);
        }

    }




    void SetSliderPosition()
    {
        // Converts the playing time to pixels: 12.5 s × 50 = 625.
        float time = SingletonComponent<LevelSpecificInstances>.instance.audioSource.time * secondInPixel;

        slider.transform.localPosition = new Vector3(time, slider.transform.localPosition.y, slider.transform.localPosition.z);
    }
}
