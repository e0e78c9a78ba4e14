/*
 * Turns the level's camera timeline into timed cuts during a show and restores placement mode
 * afterwards. Each cut's start time is shifted by the level clock at the moment the queue is
 * built. The FireShootQueue coroutine can then compare it directly with that clock each frame and
 * hand due cuts to CamMoveSwitcher as instant moves. ClearCameraQueue shows placement and its
 * lights again and empties the queue, which also ends the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class CameraSwitchQueueItem
{
   

    public string camname;
    public float time;
    /// <summary>
    /// Set once the cut has fired; the coroutine removes the item on a later pass.
    /// </summary>
    public bool alreadySwitched;
}

public class CameraMechanic : SingletonComponent<CameraMechanic>
{
   

    public Placement placement;

    public GameObject placementLights;
 
    private List<CameraSwitchQueueItem> cameraQueue = new List<CameraSwitchQueueItem>();


    /// <summary>
    /// Rebuilt from scratch on each call, in the order of cameraTimeSettings rather than sorted by
    /// time. Example: a setting at 5 s, built when the clock reads 12 s, gets a cut time of 17 s.
    /// </summary>
    private void FillCameraSwitchQueueFromSequencer()
    {
        cameraQueue.Clear();
        for(int i=0;i< SingletonComponent<Level>.instance.userConfiguratedLevelref.cameraTimeSettings.Length;i++)
        {
            CameraSwitchQueueItem cut = new CameraSwitchQueueItem();

            cut.camname = SingletonComponent<Level>.instance.userConfiguratedLevelref.cameraTimeSettings[i].name;
            cut.time = SingletonComponent<TimeSinceLevelStarted>.instance.time+SingletonComponent<Level>.instance.userConfiguratedLevelref.cameraTimeSettings[i].startTime;

            cameraQueue.Add(cut);
        }

    }

    public void StartShow()
    {
        if(placement)
        { 
            placement.gameObject.SetActive(false);
        }
     
        FillCameraSwitchQueueFromSequencer();


        // Without timed cuts, the show stays on the first camera marked selectableInSequencer,
        // reached by a normal eased move.
        if (cameraQueue.Count > 0)
        {       
             StartCoroutine(FireShootQueue());
        }
        else
        {

            for(int i=0;i<SingletonComponent<CamMoveSwitcher>.instance.cams.Length;i++)
            {
                if(SingletonComponent<CamMoveSwitcher>.instance.cams[i].selectableInSequencer)
                {
                    SingletonComponent<CamMoveSwitcher>.instance.MoveToCam(SingletonComponent<CamMoveSwitcher>.instance.cams[i].name, -1);
                    break;
                }
            }
        }


    }

    /// <summary>
    /// Moves to the first entry of cameraTimeSettings with the default move time, but starts no
    /// coroutine, so no cuts fire from here.
    /// </summary>
    public void GoToFirstCam()
    {
        if(placementLights)
        { 
            placementLights.gameObject.SetActive(false);
        }
        FillCameraSwitchQueueFromSequencer();

        if (cameraQueue.Count > 0)
        {
            SingletonComponent<CamMoveSwitcher>.instance.MoveToCam(cameraQueue[0].camname, -1);
        }
        else
        {
            for (int i = 0; i < SingletonComponent<CamMoveSwitcher>.instance.cams.Length; i++)
            {
                if (SingletonComponent<CamMoveSwitcher>.instance.cams[i].selectableInSequencer)
                {
                    SingletonComponent<CamMoveSwitcher>.instance.MoveToCam(SingletonComponent<CamMoveSwitcher>.instance.cams[i].name, -1);
                    break;
                }
            }
        }

    }

    private IEnumerator FireShootQueue()
    {
        // Runs until the queue is empty, either after every cut has fired or once ClearCameraQueue
        // empties it.
        while (cameraQueue.Count > 0)
        {
            // Walking backwards lets RemoveAt drop items without skipping the next one. When
            // several cuts fall due in the same frame, lower indices fire last, so the
            // lowest-indexed of them is the camera that stays.
            for (int i = cameraQueue.Count - 1; i >= 0; i--)
            {
                if (!cameraQueue[i].alreadySwitched)
                {
                    if (cameraQueue[i].time <= SingletonComponent<TimeSinceLevelStarted>.instance.time)
                    {
                       
                        // A time of 0 makes the switch a hard cut rather than an eased move.
                        SingletonComponent<CamMoveSwitcher>.instance.MoveToCam(cameraQueue[i].camname, 0);
                        cameraQueue[i].alreadySwitched = true;
                       
                    }
                }
                else
                {
                    
                    cameraQueue.RemoveAt(i);
                }
            }

            yield return null;
        }


    }

    public void ClearCameraQueue()
    {
        if (placement)
        {
            placement.gameObject.SetActive(true);
        }
        if (placementLights)
        {
            placementLights.gameObject.SetActive(true);
        }

        cameraQueue.Clear();
    }

  
}
