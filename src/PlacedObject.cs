/*
 * Serializable record of one object placed in a level: its IDs, position, rotation and placement
 * area.
 */
using UnityEngine;
[System.Serializable]
public class PlacedObject
{
    public int placedObjectID;
    public int levelID;
    public int userConfiguredFrameID;
    public Vector3 position;
    public Vector3 rotationEular;
    public int placementArea;

    [System.Xml.Serialization.XmlIgnore]
    public Frame instance; // Reference to the Instance at start of Level (Important for triggering)

    public PlacedObject Copy()
    {
        // Copies every serialized field but leaves instance null, so a copy must be linked to its
        // Frame again; the Vector3 fields are structs and are copied by value.
        return new PlacedObject()
        {
            placedObjectID = this.placedObjectID,
            levelID = this.levelID,
            userConfiguredFrameID = this.userConfiguredFrameID,
            position = this.position,
            rotationEular = this.rotationEular,
            placementArea = this.placementArea
        };
    }
}
