/*
 * Shows an info panel for one configured frame: a 3D copy of its prefab under create3dFramePos, a
 * localized text of caliber, pipe counts and layout, fuze type and description, and a firing
 * preview. SetID must have stored id first, because Init copies id into frameID before every
 * lookup. Init lights the scene, enables the render camera, builds the copy and text, then calls
 * Preview, which fires pipes all at once or one per fuze interval through Update. FollowShots
 * holds the preview camera between a near and a far pose while spawned level instances remain, and
 * DeInit turns lights, cameras and the copy back off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_InGameFrameInfo : SingletonComponent<GUI_InGameFrameInfo>
{
    public int frameID = -1;
    /// <summary>
    /// Bounds for the preview camera: Preview clamps the tallest effect height into this range and
    /// maps it to 0..1 between nearestCam and farestCam.
    /// </summary>
    public float previewMaxDistance = 210;
    public float previewMinDistance = 4;
    public UILabel NameLabel;
    public UILabel descriptionlabel;
    public int id;
    public GameObject[] lights;
    public Camera renderTexCam;
    public GameObject frameInstance;
    public Transform create3dFramePos;
    Set_Frame setFrame;

    /// <summary>
    /// Stepwise preview state driven by Update: currentPipe is the next pipe to fire, time counts
    /// seconds since the last shot and speed is the fuze interval between shots.
    /// </summary>
    private bool previewInProgress = false;
    private float time = 0;
    private int currentPipe = 0;
    private float speed = 1;

    public Camera view3DCam;
    public Camera nearestCam;
    public Camera farestCam;
    
    /// <summary>
    /// Separator between a label and its value; Init switches it to a spaced form for French.
    /// </summary>
    string doublePoint = ": ";
    string doublePointWith = ": ";

    private void Init()
    {
        SetLights(true);
        renderTexCam.enabled = true;
        // The MouseOrb on the render camera stays off while the panel is open; DeInit turns it
        // back on.
        MouseOrb orb = renderTexCam.GetComponent<MouseOrb>();
        if (orb)
        {
            orb.enabled = false;
        }
        frameID = id;
        // Two lookups: the user frame at frameID holds a frameID into Settings, which yields the
        // frame template with shell type, pipe data, prefab and description.
        setFrame = SingletonComponent<Settings>.instance.GetFrame(UserConfigured.instance.GetFrame(frameID).frameID);
        CreateFrame();
        NameLabel.text = UserConfigured.instance.GetFrame(frameID).name;

        if (SingletonComponent<Loka>.instance.activeLanguage == Loka.Language.French)
        {
            doublePoint = " : ";
            doublePointWith = " : ";
        }
        else
        {
            doublePoint = ": ";
            doublePointWith = ": ";
        }

        string buildtext = "";
        // Flame projectors and floor or None types share this branch; the three height types each
        // get their own caliber line, and any other type gets no caliber line.
        if (setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight || setFrame.shellType == Set_EffectType.floor || setFrame.shellType == Set_EffectType.None)
        {
            if (setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight)
            {
                buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIBERFLAME") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_FLAME");
            }
            else
            {
                buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_FLOOR");
            }
        }
        else if (setFrame.shellType == Set_EffectType.high100)
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_100MM");
        }
        else if (setFrame.shellType == Set_EffectType.high210)
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_210MM");
        }
        else if (setFrame.shellType == Set_EffectType.high60)
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_CALIEBER") + doublePoint + SingletonComponent<Loka>.instance.Translate("$_DESCRIPTION_SHELLTYPE_60MM");
        }
        buildtext += "\n";
        buildtext += "\n";
        if (setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight)
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_COUNTFLAME") + doublePoint + setFrame.pipeCount;
        }
        else
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_COUNTMORTAR") + doublePoint + setFrame.pipeCount;
        }
        buildtext += "\n";
        if (setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight)
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_FRAMECONFIGFLAME") + doublePoint + setFrame.pipeArrangement.x + " x " + setFrame.pipeArrangement.y;
        }
        else
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_FRAMECONFIG") + doublePoint + setFrame.pipeArrangement.x + " x " + setFrame.pipeArrangement.y;
        }
        buildtext += "\n";
        if (setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight)
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_ANGLEDFLAMELEFT") + doublePoint + setFrame.pipeCount;
        }
        else
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_ANGLEDMORTARLEFT") + doublePoint + setFrame.angularPipesLeft;
        }
        buildtext += "\n";
        if (setFrame.shellType == Set_EffectType.flameprojector || setFrame.shellType == Set_EffectType.flameprojectorHeight)
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_ANGLEDFLAMERIGHT") + doublePoint + setFrame.pipeCount;
        }
        else
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_ANGLEDMORTARRIGHT") + doublePoint + setFrame.angularPipesRight;
        }
        buildtext += "\n";
        buildtext += "\n";
        // The fuze line is left out when the configurator shows empty frames.
        if (SingletonComponent<GUI_Configurator>.instance.displaymode != GUI_Configurator.Displaymode.emptyframes)
        {
            buildtext += SingletonComponent<Loka>.instance.Translate("$_INFO_FUZETYPE") + doublePoint + SingletonComponent<Loka>.instance.Translate(SingletonComponent<Settings>.instance.GetFuze(UserConfigured.instance.GetFrame(frameID).fuzeIDOverride).name);
            buildtext += "\n";
        }
        buildtext += "\n";
        buildtext += "\n";

        // The built info lines come first, followed by blank lines and then the template's own
        // description.
        descriptionlabel.text = buildtext + setFrame.description;
        Singleton<TrackingManager>.Instance.TrackEvent("Enter FrameInfo in Game");

        Preview();
    }

    /// <summary>
    /// Replaces any earlier copy, parents the new one under create3dFramePos, turns off its root
    /// collider and adds a convex MeshCollider on the object of its first child MeshFilter.
    /// </summary>
    void CreateFrame()
    {
        Debug.Log("Creating Preview");
        if (frameInstance != null)
        {
            Destroy(frameInstance);
        }
        frameInstance = Instantiate(setFrame.prefab, create3dFramePos.position, Quaternion.identity) as GameObject;
        frameInstance.transform.parent = create3dFramePos;
        frameInstance.collider.enabled = false;
        MeshFilter mf = frameInstance.GetComponentInChildren<MeshFilter>();
        MeshCollider mc = mf.gameObject.AddComponent<MeshCollider>();
        mc.convex = true;
    }

    /// <summary>
    /// Undoes Init; CancelPreview here destroys every object in the shared levelInstances list, not
    /// only those spawned by this preview.
    /// </summary>
    public void DeInit()
    {
        SetLights(false);
        CancelPreview();
        renderTexCam.enabled = false;
        MouseOrb orb = renderTexCam.GetComponent<MouseOrb>();
        if (orb)
        {
            orb.enabled = true;
        }
        if (frameInstance != null)
        {
            Destroy(frameInstance);
        }
    }

    /// <summary>
    /// Writes to the singleton instance rather than to this component, so the value reaches the
    /// instance that Init reads whichever component it is called on.
    /// </summary>
    public void SetID(int frameID)
    {
        SingletonComponent<GUI_InGameFrameInfo>.instance.id = frameID;
    }

    void SetLights(bool status)
    {
        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].SetActive(status);
        }
    }

    /// <summary>
    /// Fires one pipe whenever time reaches speed. Example: speed 0.5 at 60 fps adds about 0.0167
    /// per frame, so a pipe fires about every 31 frames, since the firing frame resets time to 0
    /// without adding deltaTime. After the last pipe the preview state resets and the loop stops.
    /// </summary>
    void Update()
    {
        if (previewInProgress)
        {
            if (time >= speed)
            {
                time = 0;
                Frame f = frameInstance.GetComponent<Frame>();
                f.pipes[currentPipe].fired = false;
                f.pipes[currentPipe].InFlame();
                currentPipe++;
                if (currentPipe >= f.pipes.Length)
                {
                    currentPipe = 0;
                    time = 0;
                    previewInProgress = false;
                }
            }
            else
            {
                time += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Stops the stepwise preview and empties the shared lists; a running FollowShots then ends on
    /// its next frame because levelInstances is empty.
    /// </summary>
    void CancelPreview()
    {
        currentPipe = 0;
        time = 0;
        previewInProgress = false;
        foreach (GameObject g in SingletonComponent<LevelSpecificInstances>.instance.levelInstances)
        {
            Destroy(g);
        }
        SingletonComponent<LevelSpecificInstances>.instance.levelInstances.Clear();
        SingletonComponent<LevelSpecificInstances>.instance.particleSystems.Clear();
        SingletonComponent<LevelSpecificInstances>.instance.particleSystemsEmissionRates.Clear();
    }

    /// <summary>
    /// Works as a toggle: if shared level instances exist, it cancels instead of starting. Nothing
    /// happens without a frame copy or while a stepwise preview is still running.
    /// </summary>
    void Preview()
    {
        if (frameInstance && !previewInProgress)
        {
            Frame f = frameInstance.GetComponent<Frame>();
            if (SingletonComponent<LevelSpecificInstances>.instance.levelInstances.Count == 0)
            {
                // Seconds between pipes; 0 fires every pipe at once.
                speed = SingletonComponent<Settings>.instance.GetFuze(UserConfigured.instance.GetFrame(frameID).fuzeIDOverride).speed;
                f.Init(UserConfigured.instance.GetFrame(frameID).userConfiguredFrameID, -1, true);
                float camDistance = 0;
                // camDistance becomes the largest shell burst height or cone height, with empty
                // pipes counting as previewMinDistance; the loop stops early once
                // previewMaxDistance is reached.
                foreach (Pipe p in f.pipes)
                {
                    if (p.userConfiguredShellID != -1)
                    {
                        float maxDef = SingletonComponent<Settings>.instance.GetShell(UserConfigured.instance.GetShell(p.userConfiguredShellID).shellID).deflagrationHeight;
                        if (maxDef > camDistance)
                        {
                            camDistance = maxDef;
                        }
                        if (camDistance >= previewMaxDistance)
                        {
                            break;
                        }
                    }
                    else if (p.userConfiguredConeID != -1)
                    {
                        float maxCone = SingletonComponent<Settings>.instance.GetCone(UserConfigured.instance.GetCone(p.userConfiguredConeID).coneID).height;
                        if (maxCone > camDistance)
                        {
                            camDistance = maxCone;
                        }
                        if (camDistance >= previewMaxDistance)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (previewMinDistance > camDistance)
                        {
                            camDistance = previewMinDistance;
                        }
                        if (camDistance >= previewMaxDistance)
                        {
                            break;
                        }
                    }
                }

                // Clamped mapping to 0..1: with min 4 and max 210, a height of 100 gives (100 - 4)
                // / 206 ≈ 0.466; 210 or more gives 1, 4 or less gives 0.
                camDistance = Mathf.InverseLerp(previewMinDistance, previewMaxDistance, camDistance);

                if (speed == 0)
                {
                    for (int i = 0; i < f.pipes.Length; i++)
                    {
                        f.pipes[i].fired = false;
                        f.pipes[i].InFlame();
                    }
                }
                else
                {
                    // The first pipe fires right away and Update fires the rest; a frame with one
                    // pipe finishes the preview here.
                    currentPipe = 0;
                    time = 0;
                    previewInProgress = true;
                    f.pipes[currentPipe].fired = false;
                    f.pipes[currentPipe].InFlame();
                    currentPipe++;
                    if (currentPipe >= f.pipes.Length)
                    {
                        currentPipe = 0;
                        time = 0;
                        previewInProgress = false;
                    }
                }
                StartCoroutine(FollowShots(camDistance));
            }
            else
            {
                CancelPreview();
            }
        }
    }

    /// <summary>
    /// Saves view3DCam's pose, places it at the interpolated point between nearestCam (0) and
    /// farestCam (1), and reapplies that point every frame so the end cameras are followed if they
    /// move. When levelInstances is empty it waits one more frame, clears the particle lists and
    /// restores the saved pose.
    /// </summary>
    IEnumerator FollowShots(float camDistance)
    {
        Vector3 pos = view3DCam.transform.position;
        Quaternion rot = view3DCam.transform.rotation;
        view3DCam.transform.position = Vector3.Lerp(nearestCam.transform.position, farestCam.transform.position, camDistance);
        view3DCam.transform.rotation = Quaternion.Lerp(nearestCam.transform.rotation, farestCam.transform.rotation, camDistance);
        while (SingletonComponent<LevelSpecificInstances>.instance.levelInstances.Count > 0)
        {
            view3DCam.transform.position = Vector3.Lerp(nearestCam.transform.position, farestCam.transform.position, camDistance);
            view3DCam.transform.rotation = Quaternion.Lerp(nearestCam.transform.rotation, farestCam.transform.rotation, camDistance);

            // Only the front entry is checked, and at most one entry is removed per frame, so a
            // live object at the front holds the loop even if later entries are already destroyed.
            if (SingletonComponent<LevelSpecificInstances>.instance.levelInstances[0] == null)
            {
                SingletonComponent<LevelSpecificInstances>.instance.levelInstances.RemoveAt(0);
            }
            
            yield return null;
        }
        yield return null;
        SingletonComponent<LevelSpecificInstances>.instance.particleSystems.Clear();
        SingletonComponent<LevelSpecificInstances>.instance.particleSystemsEmissionRates.Clear();
        view3DCam.transform.position = pos;
        view3DCam.transform.rotation = rot;
    }
}
