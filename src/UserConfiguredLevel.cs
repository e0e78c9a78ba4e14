/*
 * Holds one user-built level as a serializable record of placed frames, time triggers on sequencer
 * lines and camera cuts along the song, plus song and asset paths. Each of the three collections
 * is a plain array; appending or removing builds a temporary List and assigns a new array, so a
 * reference to the old array stops seeing changes. New IDs are the smallest non-negative integer
 * not yet used in their array. Adding a camera cut re-times every cut through CheckCameraTimeLine
 * and then refreshes GUI_Sequencer. Adding a time trigger clamps negative starts, nudges the
 * trigger off overlaps on its line, and rejects it if an overlap remains. Copy builds a deep copy
 * through each element's own Copy.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class UserConfiguredLevel
{
    public string name = "%_SavedGame";
    public bool isSzenario;
    public int userConfiguredLevelID;
    public int levelID;
    /// <summary>
    /// Read back with DateTime.FromBinary in GetLocalizedTime, so it must hold a value in
    /// DateTime's ToBinary form.
    /// </summary>
    public long date;

    /// <summary>
    /// Arrays start empty, not null, so the loops and List copies below work on a fresh level
    /// without null checks.
    /// </summary>
    public PlacedObject[] placedObjects = new PlacedObject[0];
    public UserConfiguredTimeTrigger[] timeTriggers = new UserConfiguredTimeTrigger[0];
    public UserConfiguredCameraSetting[] cameraTimeSettings = new UserConfiguredCameraSetting[0];

    /// <summary>
    /// XmlIgnore keeps the loaded clip out of XML serialization; Copy hands the same clip reference
    /// to the copy.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public AudioClip songClip;
    public string songpath = string.Empty;
    public string assetpath = string.Empty;

    public string tracktitle = string.Empty;
    //LoadingScreen
    public int usedSequencerLines = 14;

    //Frames
    public int AddPlacedObject(Frame _Frame)
    {
        PlacedObject _PO = new PlacedObject();

        // The ID is taken before the new entry is appended, so it cannot collide with any existing
        // placed object.
        _PO.placedObjectID = this.FindFreePlacedObjectID();

        _PO.instance = _Frame;
        _PO.levelID = this.levelID;
        _PO.userConfiguredFrameID = _Frame.userConfiguredFrameID;
        // Position and rotation are snapshots of the frame's cached transform at the moment of
        // adding.
        _PO.position = _Frame.cachedTransform.position;
        _PO.rotationEular = _Frame.cachedTransform.rotation.eulerAngles;

        // The array is replaced rather than grown, so callers holding the previous array do not
        // see the new entry.
        List<PlacedObject> tempPO = new List<PlacedObject>(this.placedObjects);
        tempPO.Add(_PO);
        this.placedObjects = tempPO.ToArray();

        return _PO.placedObjectID;
    }
    //free id isn't always the count of ingame frames, so we have to check
    public int FindFreePlacedObjectID()
    {
        // The scan restarts from the first element after every hit. With IDs {0, 2, 1}, freeID
        // climbs 0 to 1 to 2 to 3, and 3 is returned; an empty array gives 0.
        int freeID = 0;

        bool isFree = false;

        while (!isFree)
        {
            isFree = true;
            for (int i = 0; i < this.placedObjects.Length; i++)
            {
                if (this.placedObjects[i].placedObjectID == freeID)
                {
                    freeID++;
                    isFree = false;
                    break;
                }
            }
        }
        return freeID;
    }

    public PlacedObject GetPlacedObject(int placedObjectID)
    {
        for (int i = 0; i < this.placedObjects.Length; i++)
        {
            if (this.placedObjects[i].placedObjectID == placedObjectID)
            {
                return this.placedObjects[i];
            }
        }
        // Callers get null when no entry matches and must check for it; with duplicate IDs the
        // first match is returned.
        Debug.LogError("Could not find placeObject with" + placedObjectID);

        return null;
    }

    public void DeletePlacedObject(int placedObjectID)
    {
        List<PlacedObject> tempPO = new List<PlacedObject>(this.placedObjects);

        // Only the first matching entry is removed; an unknown ID leaves the contents unchanged
        // but still replaces the array with a copy.
        for (int i = 0; i < tempPO.Count; i++)
        {
            if (tempPO[i].placedObjectID == placedObjectID)
            {
                tempPO.RemoveAt(i);
                break;
            }
        }

        this.placedObjects = tempPO.ToArray();
    }

    public void DeletePlacedObjectAt(int index)
    {
        List<PlacedObject> tempPO = new List<PlacedObject>(this.placedObjects);
        // List.RemoveAt throws ArgumentOutOfRangeException for an index outside the array.
        tempPO.RemoveAt(index);
        this.placedObjects = tempPO.ToArray();
    }

    public bool AddTimeTrigger(UserConfiguredTimeTrigger _uctt)
    {
        bool overRide = false;

        int counter = this.timeTriggers.Length;
        // An ID of -1 marks a new trigger and gets the next free ID. Any other ID replaces the
        // entry with that ID. If no entry has that ID, the trigger is appended as new.
        if (_uctt.timeTriggerID == -1)
        {
            _uctt.timeTriggerID = GetFreeTimeTriggerID();
        }
        else
        {
            // The replacement is written into the array before CheckTimeTriggers runs, so a
            // rejected update still leaves the new object in place.
            for (int i = 0; i < counter; i++)
            {
                if (timeTriggers[i].timeTriggerID == _uctt.timeTriggerID)
                {
                    timeTriggers[i] = _uctt;
                    overRide = true;
                    break;
                }
            }
        }

        // This check may move the trigger's start time to clear its neighbours. If it still
        // overlaps or would start before 0, the trigger is rejected and, when new, never added.
        if (!CheckTimeTriggers(_uctt))
        {
            Debug.Log("Check time triggers failed");
            return false;
        }

        // Only triggers that replaced nothing are appended, which keeps each ID at most once.
        if (!overRide)
        {
            List<UserConfiguredTimeTrigger> tempTimetrigger = new List<UserConfiguredTimeTrigger>(this.timeTriggers);
            tempTimetrigger.Add(_uctt);
            this.timeTriggers = tempTimetrigger.ToArray();
        }
        return true;
    }


    public void AddCameraTimeSetting(UserConfiguredCameraSetting _uccs)
    {

        int j;
        bool isNew = true;

        // An ID of -1 marks a new cut. Any other ID is only written over a matching entry; a given
        // ID with no match is neither replaced nor appended.
        if (_uccs.cameraSettingID == -1)
        {
            _uccs.cameraSettingID = GetFreeCameraTimeSettings();
        }
        else
        {
            isNew = false;
            j = this.cameraTimeSettings.Length;
            for (int i = 0; i < j; i++)
            {
                if (this.cameraTimeSettings[i].cameraSettingID == _uccs.cameraSettingID)
                {
                    this.cameraTimeSettings[i] = _uccs;
                    break;
                }
            }
        }

        if (isNew)
        {
            List<UserConfiguredCameraSetting> tempTimeSettings = new List<UserConfiguredCameraSetting>(this.cameraTimeSettings);
            tempTimeSettings.Add(_uccs);
            this.cameraTimeSettings = tempTimeSettings.ToArray();
        }

        // Re-timing runs over all cuts, the new one included, and the sequencer refresh needs
        // GUI_Sequencer.instance to exist.
        CheckCameraTimeLine();
        GUI_Sequencer.instance.AddContentUserConfCategory();
    }

    private int GetFreeCameraTimeSettings()
    {
        // Same smallest-unused-ID search as FindFreePlacedObjectID, over camera setting IDs.
        int freeID = 0;

        bool isFree = false;

        while (!isFree)
        {
            isFree = true;
            for (int i = 0; i < this.cameraTimeSettings.Length; i++)
            {
                if (this.cameraTimeSettings[i].cameraSettingID == freeID)
                {
                    isFree = false;
                    freeID++;
                    break;
                }
            }
        }
        return freeID;
    }

    private int GetFreeTimeTriggerID()
    {
        // Same smallest-unused-ID search, over time trigger IDs.
        int freeID = 0;

        bool isFree = false;

        while (!isFree)
        {
            isFree = true;
            for (int i = 0; i < timeTriggers.Length; i++)
            {
                if (timeTriggers[i].timeTriggerID == freeID)
                {
                    isFree = false;
                    freeID++;
                    break;
                }
            }
        }
        return freeID;
    }

    public string GetLocalizedTime()
    {

        Debug.Log(this.date);
        // FromBinary reverses DateTime.ToBinary, and the result is formatted with the pattern from
        // Loka.instance.
        System.DateTime time = System.DateTime.FromBinary(this.date);

        string timeText = time.ToString(Loka.instance.GetTimeFormat());
        return timeText;
    }

    public void DeleteTimeTriggerByID(int _ttid)
    {
        int j = timeTriggers.Length;

        List<UserConfiguredTimeTrigger> temp = new List<UserConfiguredTimeTrigger>(this.timeTriggers);
        // The loop walks backwards so each RemoveAt shifts only indices that have already been
        // visited, and every matching trigger is removed, not just the first.
        for (int i = j - 1; i >= 0; i--)
        {
            if (temp[i].timeTriggerID == _ttid)
            {
                temp.RemoveAt(i);
            }
        }
        this.timeTriggers = temp.ToArray();
    }

    public void DeleteTimeTrigger(int _triggerChannel)
    {
        int j = timeTriggers.Length;

        List<UserConfiguredTimeTrigger> temp = new List<UserConfiguredTimeTrigger>(this.timeTriggers);
        // Removes every trigger on the given channel, walking backwards for the same reason as
        // DeleteTimeTriggerByID.
        for (int i = j - 1; i >= 0; i--)
        {
            if (temp[i].triggerChannel == _triggerChannel)
            {
                temp.RemoveAt(i);
            }
        }
        this.timeTriggers = temp.ToArray();
    }

    public void DeleteTimeTirgger(Frame _F)
    {
        // If a different placed object uses the same configured frame, the method returns without
        // deleting anything. The frame's own entry is skipped by its placedObjectID, so this works
        // whether or not that entry is still in the array.
        for (int i = 0; i < placedObjects.Length; i++)
        {
            if (placedObjects[i].placedObjectID != _F.placedObjectID && placedObjects[i].userConfiguredFrameID == _F.userConfiguredFrameID) return;
        }

        // The configured frame supplies the list of channels to clear; a null result deletes
        // nothing.
        UserConfiguredFrame ucf = UserConfigured.instance.GetFrame(_F.userConfiguredFrameID);

        if (ucf != null)
        {
            for (int i = 0; i < ucf.triggerChannel.Length; i++)
            {
                this.DeleteTimeTrigger(ucf.triggerChannel[i]);
            }
        }
    }

    public void DeleteCameraSetting(int _id)
    {
        int j = cameraTimeSettings.Length;

        List<UserConfiguredCameraSetting> temp = new List<UserConfiguredCameraSetting>(this.cameraTimeSettings);
        // Walking backwards and breaking after one hit removes only the last entry with that ID.
        for (int i = j - 1; i >= 0; i--)
        {
            if (temp[i].cameraSettingID == _id)
            {
                temp.RemoveAt(i);
                break;
            }
        }
        this.cameraTimeSettings = temp.ToArray();
    }

    public UserConfiguredCameraSetting GetUserConfiguratedCamSetting(int _camID)
    {
        int j = cameraTimeSettings.Length;

        // Searches from the end, so with duplicate IDs the last entry wins, while GetCam returns
        // the first.
        for (int i = j - 1; i >= 0; i--)
        {
            if (cameraTimeSettings[i].cameraSettingID == _camID)
            {
                return cameraTimeSettings[i];
            }
        }
        Debug.Log("could not find userconfiguratedcameraTimeSettings" + _camID);
        return null;
    }

    public UserConfiguredCameraSetting GetCam(int _userConfiguratedCamID)
    {
        for (int i = 0; i < cameraTimeSettings.Length; i++)
        {
            if (cameraTimeSettings[i].cameraSettingID == _userConfiguratedCamID)
            {
                return cameraTimeSettings[i];
            }
        }
        Debug.Log("Could not find cameraTimeSettings with id " + _userConfiguratedCamID);
        return null;
    }

    public UserConfiguredTimeTrigger GetTimeTrigger(int _timeTriggerID)
    {
        for (int i = 0; i < this.timeTriggers.Length; i++)
        {
            if (this.timeTriggers[i].timeTriggerID == _timeTriggerID)
            {
                return this.timeTriggers[i];
            }
        }
        Debug.Log("Could not find timetrigger with id " + _timeTriggerID);
        return null;
    }

    //RunTime
    public void ResetLevel()
    {
        for (int i = 0; i < this.placedObjects.Length; i++)
        {
            // Every placed object needs a live instance here; a null instance throws.
            this.placedObjects[i].instance.ResetPipes();
        }
    }

    public void CheckCameraTimeLine(UserConfiguredCameraSetting preferred = null)
    {
        // Sorting by start time lets each cut be compared with its successor in one pass. The sort
        // is done in place, so the array reference is kept.
        System.Array.Sort(cameraTimeSettings, (a, b) => a.startTime.CompareTo(b.startTime));
        for (int i = 0; i < cameraTimeSettings.Length; i++)
        {
            // Starts are clamped into the range 0 to songlength before durations are worked out.
            if (cameraTimeSettings[i].startTime < 0)
            {
                cameraTimeSettings[i].startTime = 0;
            }
            if (cameraTimeSettings[i].startTime >= GUI_Sequencer.instance.songlength)
            {
                cameraTimeSettings[i].startTime = GUI_Sequencer.instance.songlength;
            }
            // Cuts are visited in time order, so a start moved here is visited after the move and
            // its duration follows it.
            UserConfiguredCameraSetting next = GetNextCam(cameraTimeSettings[i].startTime);
            if (next != null)
            {
                // A successor is pushed to at least one second after this cut's start. With starts
                // 0, 0.5 and 10 and songlength 30, the second cut moves to 1; the durations become
                // 1, 9 and 20.
                if (next.startTime < cameraTimeSettings[i].startTime + 1)
                    next.startTime = cameraTimeSettings[i].startTime + 1;
                cameraTimeSettings[i].duration = next.startTime - cameraTimeSettings[i].startTime;
            }
            else
            {
                // The cut with no later start runs to the end of the song. Cuts that share a start
                // time both find the same successor and get the same duration.
                cameraTimeSettings[i].duration = GUI_Sequencer.instance.songlength - cameraTimeSettings[i].startTime;
            }
        }
    }
    public void CheckCameraTimeLineOld(UserConfiguredCameraSetting preferred = null)
    {
        int j = this.cameraTimeSettings.Length;
        float endLast = 0f;
        // With no cuts there is nothing to re-time.
        if (j == 0)
        {
            return;
        }
        UserConfiguredCameraSetting uccs = null;
        UserConfiguredCameraSetting last = null;
        // Looks for a cut starting exactly at 0 to begin the chain from.
        for (int i = 0; i < j; i++)
        {
            if (this.cameraTimeSettings[i].startTime == 0f)
            {
                last = this.cameraTimeSettings[i];
                uccs = last;
                endLast = last.duration;
                break;
            }
        }
        //Starttime wherent 0 nothing is at 0 changehappedn!!
        if (last == null)
        {
            // With no cut at 0, the earliest cut is stretched back to 0 and keeps its end: a cut
            // at 2 with duration 3 becomes 0 with duration 5.
            last = this.GetNextCam(-0.1f);
            uccs = last;
            last.duration = last.startTime + last.duration;
            last.startTime = 0f;
            endLast = last.duration;
        }
        last = null;

        // Looks for a cut ending exactly at the song end. If none does, the latest-starting cut is
        // extended to the song end.
        for (int i = 0; i < j; i++)
        {
            if (this.cameraTimeSettings[i].startTime + this.cameraTimeSettings[i].duration == GUI_Sequencer.instance.songlength)
            {
                last = this.cameraTimeSettings[i];
                break;
            }
        }
        if (last == null)
        {
            last = GetPrevCam(GUI_Sequencer.instance.songlength + 0.1f);
            last.duration = GUI_Sequencer.instance.songlength - last.startTime;
        }
        bool deleteICam = false;
        // Every pair (i, k) is compared, except where k is the preferred cut; a cut compared with
        // itself matches no branch because all three tests are strict. When k lies strictly inside
        // i, k is zeroed and marked for deletion. When k starts before i and runs into it, k is
        // cut to end at i's start, and i's start is pushed to k's start plus 1 if less than a
        // second is left. When k starts inside i and ends after it, k begins at i's end: with i at
        // 0 to 10 and k at 8 to 15, k becomes 10 with duration 5.
        for (int i = 0; i < j; i++)
        {
            for (int k = 0; k < j; k++)
            {
                if (this.cameraTimeSettings[k] == preferred) continue;
                if (this.cameraTimeSettings[k].startTime > this.cameraTimeSettings[i].startTime
                    && this.cameraTimeSettings[k].startTime + this.cameraTimeSettings[k].duration < this.cameraTimeSettings[i].startTime + this.cameraTimeSettings[i].duration)
                {
                    deleteICam = true;
                    this.cameraTimeSettings[k].startTime = this.cameraTimeSettings[k].duration = 0f;
                }
                else if (this.cameraTimeSettings[k].startTime < this.cameraTimeSettings[i].startTime
                    && this.cameraTimeSettings[k].startTime + this.cameraTimeSettings[k].duration > this.cameraTimeSettings[i].startTime)
                {
                    Debug.Log("lala");
                    this.cameraTimeSettings[k].duration = this.cameraTimeSettings[i].startTime - this.cameraTimeSettings[k].startTime;
                    if (this.cameraTimeSettings[k].duration < 1)
                    {
                        this.cameraTimeSettings[i].startTime = this.cameraTimeSettings[k].startTime + 1;
                    }
                }
                else if (this.cameraTimeSettings[k].startTime < this.cameraTimeSettings[i].startTime + this.cameraTimeSettings[i].duration
                    && this.cameraTimeSettings[k].startTime + this.cameraTimeSettings[k].duration > this.cameraTimeSettings[i].startTime + this.cameraTimeSettings[i].duration)
                {
                    this.cameraTimeSettings[k].duration -= (this.cameraTimeSettings[i].startTime + this.cameraTimeSettings[i].duration) - this.cameraTimeSettings[k].startTime;
                    this.cameraTimeSettings[k].startTime = this.cameraTimeSettings[i].startTime + this.cameraTimeSettings[i].duration;
                }
            }
        }
        // After the overlap pass, a cut at 0 is looked up again as the start of the gap walk.
        for (int i = 0; i < j; i++)
        {
            if (this.cameraTimeSettings[i].startTime == 0f)
            {
                last = this.cameraTimeSettings[i];
                uccs = last;
                endLast = last.duration;
                break;
            }
        }
        if (this.cameraTimeSettings.Length > 1)
        {
            int count = 0;
            // Walks the chain end to end, taking the next cut that starts at or after the current
            // end. A gap is closed by stretching the current cut, or, when the current cut is the
            // preferred one, by pulling the next cut to its end. When no cut follows, the current
            // cut is stretched to the song end. The cap of 100 steps stops a chain that never
            // reaches songlength.
            while (endLast < GUI_Sequencer.instance.songlength && count < 100)
            {
                last = GetNextCam(endLast, true);
                if (last != null)
                {
                    if (endLast < last.startTime)
                    {
                        if (uccs == preferred)
                        {
                            last.startTime = uccs.startTime + uccs.duration;
                        }
                        else
                            uccs.duration = last.startTime - uccs.startTime;
                    }
                    endLast = last.startTime + last.duration;
                }
                else
                {
                    if (uccs != null)
                    {
                        uccs.duration = GUI_Sequencer.instance.songlength - uccs.startTime;
                    }
                    else
                    {
                        Debug.Log("Something is seriosly fucked up! camwise");
                        return;
                    }
                    endLast = uccs.startTime + uccs.duration;
                }
                count++;
                uccs = last;
            }
            if (count >= 100)
            {
                Debug.Log("CAMERA LUECKEN CHECK FAILED!!!!");
            }

        }

        // Cuts zeroed in the overlap pass are removed only now, after all index-based loops are
        // done.
        if (deleteICam)
        {
            DeleteNullTimeCameras();
        }
    }

    /// <summary>
    /// returns smallest occurence of the next cam
    /// </summary>
    /// <param name="_time"></param>
    /// <param name="_equal"></param>
    /// <returns></returns>
    private UserConfiguredCameraSetting GetNextCam(float _time, bool _equal = false)
    {
        // Returns the cut with the earliest start after _time, counting starts equal to _time when
        // _equal is set, or null if there is none. Because the test is a strict <, the first of
        // several tied cuts in array order is kept.
        UserConfiguredCameraSetting uccs = null;
        float time = Mathf.Infinity;

        for (int i = 0; i < this.cameraTimeSettings.Length; i++)
        {
            if (_equal)
            {
                if (cameraTimeSettings[i].startTime >= _time && cameraTimeSettings[i].startTime < time)
                {
                    time = cameraTimeSettings[i].startTime;
                    uccs = cameraTimeSettings[i];
                }
            }
            else
            {
                if (cameraTimeSettings[i].startTime > _time && cameraTimeSettings[i].startTime < time)
                {
                    time = cameraTimeSettings[i].startTime;
                    uccs = cameraTimeSettings[i];
                }
            }
        }

        return uccs;
    }
    private UserConfiguredCameraSetting GetNextCamPlusDuration(float _time, bool _equal = false)
    {
        // Filters on each cut's end time; the running minimum stores an end time but is compared
        // against start times.
        UserConfiguredCameraSetting uccs = null;
        float time = Mathf.Infinity;

        for (int i = 0; i < this.cameraTimeSettings.Length; i++)
        {
            if (_equal)
            {
                if (cameraTimeSettings[i].startTime + cameraTimeSettings[i].duration >= _time && cameraTimeSettings[i].startTime < time)
                {
                    time = cameraTimeSettings[i].startTime + cameraTimeSettings[i].duration;
                    uccs = cameraTimeSettings[i];
                }
            }
            else
            {
                if (cameraTimeSettings[i].startTime + cameraTimeSettings[i].duration > _time && cameraTimeSettings[i].startTime < time)
                {
                    time = cameraTimeSettings[i].startTime + cameraTimeSettings[i].duration;
                    uccs = cameraTimeSettings[i];
                }
            }
        }

        return uccs;
    }
    private UserConfiguredCameraSetting GetPrevCam(float _time)
    {
        // Returns the cut with the latest start strictly before _time; starting the search at -1
        // lets a cut at 0 qualify. Called with songlength + 0.1, it returns the latest cut on the
        // timeline.
        UserConfiguredCameraSetting uccs = null;
        float time = -1;

        for (int i = 0; i < this.cameraTimeSettings.Length; i++)
        {
            Debug.Log(_time);
            Debug.Log(cameraTimeSettings[i].startTime);
            if (cameraTimeSettings[i].startTime < _time && cameraTimeSettings[i].startTime > time)
            {
                time = cameraTimeSettings[i].startTime;
                uccs = cameraTimeSettings[i];
            }
        }

        return uccs;
    }
    private UserConfiguredCameraSetting GetPrevCamPlusDuration(float _time)
    {
        // Filters on each cut's end time being before _time, while the running maximum stores an
        // end time and is compared against start times.
        UserConfiguredCameraSetting uccs = null;
        float time = -1;

        for (int i = 0; i < this.cameraTimeSettings.Length; i++)
        {
            Debug.Log(_time);
            Debug.Log(cameraTimeSettings[i].startTime);
            if (cameraTimeSettings[i].startTime + cameraTimeSettings[i].duration < _time && cameraTimeSettings[i].startTime > time)
            {
                time = cameraTimeSettings[i].startTime + cameraTimeSettings[i].duration;
                uccs = cameraTimeSettings[i];
            }
        }

        return uccs;
    }

    private void DeleteNullTimeCameras()
    {
        int j = cameraTimeSettings.Length;

        List<UserConfiguredCameraSetting> temp = new List<UserConfiguredCameraSetting>(this.cameraTimeSettings);
        // Removes cuts with both start and duration at 0, which is how CheckCameraTimeLineOld
        // marks swallowed cuts. Reading the original array by index while removing from the list
        // works because removals happen only above i.
        for (int i = j - 1; i >= 0; i--)
        {
            if (cameraTimeSettings[i].startTime == 0f && cameraTimeSettings[i].duration == 0f)
            {
                temp.RemoveAt(i);
            }
        }
        this.cameraTimeSettings = temp.ToArray();
    }
    public bool CheckTimeTriggers(UserConfiguredTimeTrigger toCheck = null)
    {
        // Negatives are clamped first. The first pass nudges the trigger away from overlaps; the
        // second only reports, returning false if any overlap remains or the nudge pulled the
        // start below zero.
        CheckForZero();
        // toCheck must be non-null despite its default, since both CheckOverlap calls read its
        // fields.
        CheckOverlap(toCheck);
        return toCheck.startTime >= 0 && CheckOverlap(toCheck, true);
    }
    private void CheckForZero()
    {
        // Clamps every trigger in the level, not only the one being checked, and redraws the
        // sequencer line of each trigger it changes.
        foreach (UserConfiguredTimeTrigger t in this.timeTriggers)
        {
            if (t.startTime < 0)
            {
                t.startTime = 0;
                GUI_Sequencer.instance.UpdateLineWithTriggerID(t);
            }
        }
    }
    private bool CheckOverlap(UserConfiguredTimeTrigger toCheck = null, bool delete = false)
    {
        foreach (UserConfiguredTimeTrigger t in this.timeTriggers)
        {
            // Only other triggers on the same sequencer line are compared; the trigger's own entry
            // is skipped by ID.
            if (t.lineIndex == toCheck.lineIndex && t.timeTriggerID != toCheck.timeTriggerID)
            {
                if (toCheck.startTime >= t.startTime && toCheck.startTime < (t.startTime + t.duration))
                {
                    if (delete)
                    {
                        return false;
                    }
                    else
                    {
                        // A start inside another trigger moves to just after its end: with the
                        // other at 2 to 5, a start of 3 becomes 5.001. Triggers already visited
                        // are not checked again after this move, so the second reporting pass
                        // catches any overlap that is left.
                        toCheck.startTime = t.startTime + t.duration + .001f;
                        GUI_Sequencer.instance.UpdateLineWithTriggerID(toCheck);
                    }
                }
                // Starting before the other one and ending inside or after it, so a trigger that
                // covers the other one whole counts too.
                if (toCheck.startTime + toCheck.duration >= t.startTime && toCheck.startTime < t.startTime)
                {
                    if (delete)
                    {
                        return false;
                    }
                    else
                    {
                        // Moves the trigger so it ends 0.001 before the other one starts. With
                        // duration 4 starting at 1 and the other at 3, the start becomes -1.001,
                        // which CheckTimeTriggers then rejects.
                        toCheck.startTime = t.startTime - toCheck.duration - .001f;
                        GUI_Sequencer.instance.UpdateLineWithTriggerID(toCheck);
                    }
                }
            }
        }
        return true;
    }
    public bool CheckOver(UserConfiguredTimeTrigger toCheck = null)
    {
        foreach (UserConfiguredTimeTrigger t in this.timeTriggers)
        {
            // Returns false when another trigger on the line starts earlier than toCheck's
            // duration, so toCheck would not fit before it starting from 0. For example, duration
            // 3 against a start of 2 gives 2 - 3 < 0.
            if (t.lineIndex == toCheck.lineIndex && t.timeTriggerID != toCheck.timeTriggerID && t.startTime - toCheck.duration < 0)
            {
                return false;
            }
        }
        return true;
    }
    public bool BetweenTwo(UserConfiguredTimeTrigger toCheck)
    {
        // Finds the nearest other trigger on the line starting before toCheck and the nearest
        // starting at or after it, with -1 meaning none found.
        float prev = -1;
        float next = -1;
        UserConfiguredTimeTrigger prevUCTT = null;
        UserConfiguredTimeTrigger nextUCTT = null;
        foreach (UserConfiguredTimeTrigger t in this.timeTriggers)
        {
            if (t.lineIndex == toCheck.lineIndex && t.timeTriggerID != toCheck.timeTriggerID)
            {
                if (t.startTime < toCheck.startTime)
                {
                    if (prev == -1)
                    {
                        prevUCTT = t;
                        prev = t.startTime;
                    }
                    else if (prev < t.startTime)
                    {
                        prev = t.startTime;
                        prevUCTT = t;
                    }
                }
                else
                {
                    if (next == -1)
                    {
                        nextUCTT = t;
                        next = t.startTime;
                    }
                    else if (next > t.startTime)
                    {
                        next = t.startTime;
                        nextUCTT = t;
                    }
                }
            }
        }

        if (prev == -1)
        {
            // With no earlier neighbour, the free space is taken to begin at 0.
            prev = 0;
            prevUCTT = new UserConfiguredTimeTrigger();
            prevUCTT.duration = 0;
        }

        if (prevUCTT != null && nextUCTT != null)
        {
            // True when the duration exceeds the gap between the earlier neighbour's end and the
            // later neighbour's start: with prev at 0 to 2, next at 5 and duration 4, the gap is
            // 3, so the result is true.
            return toCheck.duration > (next - (prev + prevUCTT.duration));
        }
        //Object has to be oversized
        else return false;
    }
    public UserConfiguredTimeTrigger GetSmallestStartTime(UserConfiguredTimeTrigger toCheck = null)
    {
        float _smallest = -1f;
        UserConfiguredTimeTrigger _nextTrigger = null;
        foreach (UserConfiguredTimeTrigger t in this.timeTriggers)
        {
            // Returns the earliest-starting other trigger on the same line, or null if there is
            // none; ties keep the first in array order.
            if (t.lineIndex == toCheck.lineIndex && t.timeTriggerID != toCheck.timeTriggerID)
            {
                if (_smallest == -1)
                {
                    _nextTrigger = t;
                    _smallest = t.startTime;
                }
                else if (_smallest > t.startTime)
                {
                    _smallest = t.startTime;
                    _nextTrigger = t;
                }
            }
        }
        return _nextTrigger;
    }
    public UserConfiguredLevel Copy()
    {
        // userConfiguredLevelID is not carried over, so the copy keeps 0.
        UserConfiguredLevel copy = new UserConfiguredLevel();
        copy.name = this.name;
        copy.date = this.date;
        copy.tracktitle = this.tracktitle;
        copy.isSzenario = this.isSzenario;
        copy.levelID = this.levelID;
        copy.placedObjects = new PlacedObject[this.placedObjects.Length];
        Debug.Log("COPIED");
        copy.songClip = this.songClip;
        copy.usedSequencerLines = this.usedSequencerLines;
        copy.songpath = this.songpath;
        copy.assetpath = this.assetpath;
        // Each placed object, trigger and camera cut is copied through its own Copy, so edits to
        // the copy do not reach this level's elements.
        for (int i = 0; i < this.placedObjects.Length; i++)
        {
            copy.placedObjects[i] = this.placedObjects[i].Copy();
        }
        copy.timeTriggers = new UserConfiguredTimeTrigger[this.timeTriggers.Length];
        for (int i = 0; i < this.timeTriggers.Length; i++)
        {
            copy.timeTriggers[i] = this.timeTriggers[i].Copy();
        }
        copy.cameraTimeSettings = new UserConfiguredCameraSetting[this.cameraTimeSettings.Length];
        for (int i = 0; i < this.cameraTimeSettings.Length; i++)
        {
            copy.cameraTimeSettings[i] = this.cameraTimeSettings[i].Copy();
        }

        return copy;
    }
}
