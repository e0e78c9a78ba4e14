/*
 * Serializable record linking a placed object's pipe index to a trigger channel.
 */
using UnityEngine;
[System.Serializable]
public class UserConfiguredTriggerObjectBind
{
    public int placedObjectID;
    public int populatedPipeIndex;
    public int triggerChannel;
}
