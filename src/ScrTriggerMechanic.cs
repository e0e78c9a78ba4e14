/*
 * Sends channel triggers to every placed frame and fires queued pipes once the level clock reaches
 * their time. FillShootQueueFromSequencer replays the level's time triggers through
 * TriggerChannel. AddItemToShootQueue feeds a single per-frame coroutine that ignites pipes when
 * they are due and then drops them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerMechanic : SingletonComponent<TriggerMechanic>  
{

    List<ShootQueueItem> shootQueue = new List<ShootQueueItem>();
    public void FillShootQueueFromSequencer()
    {
        for (int i = 0; i < Level.instance.userConfiguratedLevelref.timeTriggers.Length; i++)
        {
            TriggerChannel(Level.instance.userConfiguratedLevelref.timeTriggers[i].triggerChannel, Level.instance.userConfiguratedLevelref.timeTriggers[i].startTime, Level.instance.userConfiguratedLevelref.timeTriggers[i].duration);
        }
    }

    public void TriggerChannel(int _ChannelID, float _startTime = 0, float _duration = 0)
    {
        for (int i = 0; i < Level.instance.userConfiguratedLevelref.placedObjects.Length; i++)
        {
            // Needs each placed object's instance to be linked to its Frame when the level starts;
            // the start time and duration are passed through unchanged.
            Level.instance.userConfiguratedLevelref.placedObjects[i].instance.TriggerChannel(_ChannelID, _startTime, _duration);
        }
    }

    public void AddItemToShootQueue(ShootQueueItem _SQI)
    {
        shootQueue.Add(_SQI);
        // The coroutine starts only when the queue goes from empty to one item, so a single loop
        // drains it, and the loop ends by itself once the list is empty.
        if (shootQueue.Count == 1)
        {
            StartCoroutine(FireShootQueue());
        }
    }

    IEnumerator FireShootQueue()
    {
        while (shootQueue.Count > 0)
        {
            // Walks backwards so that RemoveAt does not shift items that have not been visited
            // yet.
            for (int i = shootQueue.Count - 1; i >= 0; i--)
            {
                if (shootQueue[i].alreadyShot == false)
                {
                    // Compares the item's time with the level clock, not with the time of queuing.
                    if (shootQueue[i].time <= TimeSinceLevelStarted.instance.time)
                    {

                        shootQueue[i].piperef.lifetime = shootQueue[i].lifetime;
                        shootQueue[i].piperef.InFlame();
                        // Items that have been shot are removed on the next frame's pass, not on
                        // this one.
                        shootQueue[i].alreadyShot = true;

                    }
                }
                else
                {
                    shootQueue.RemoveAt(i);
                }
            }
            yield return 0;
        }
    }

    public void ClearShootQueue()
    {
        shootQueue.Clear();
    }

}

[System.Serializable]
public class ShootQueueItem
{
    public Pipe piperef;
    public float time;
    public float lifetime;
    public bool alreadyShot;
}
