/*
 * Serializable record of one timed trigger on a sequencer line, referring to a frame, shell, cone,
 * placed object and pipe, with a channel, a start and a duration. UserConfiguredLevel treats an ID
 * of -1 as new and checks overlaps only among triggers with equal lineIndex. Copy duplicates every
 * field.
 */
using UnityEngine;
[System.Serializable]
public class UserConfiguredTimeTrigger
{
    public int timeTriggerID;
    public float delaySinceStart;
    public int triggerChannel;

    public int userConfiguredFrameID;
    public int userConfiguredShellID;
    public int userConfiguredConeID;

    public int placedObjectID;
    public int pipeIndex;

    public float startTime;
    public float duration;

    public int lineIndex;

    public UserConfiguredTimeTrigger Copy()
    {
        UserConfiguredTimeTrigger copy = new UserConfiguredTimeTrigger();

        copy.timeTriggerID = this.timeTriggerID;
        copy.delaySinceStart = this.delaySinceStart;
        copy.triggerChannel = this.triggerChannel;
        copy.userConfiguredFrameID = this.userConfiguredFrameID;
        copy.userConfiguredShellID = this.userConfiguredShellID;
        copy.userConfiguredConeID = this.userConfiguredConeID;
        copy.placedObjectID = this.placedObjectID;
        copy.startTime = this.startTime;
        copy.duration = this.duration;
        copy.lineIndex = this.lineIndex;
        copy.pipeIndex = this.pipeIndex;

        return copy;
    }
}
