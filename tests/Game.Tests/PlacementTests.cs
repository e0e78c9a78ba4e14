using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Placement: racks dragged from the Placement list into the venue, moved, turned and deleted with the mouse; areas switched.</summary>
public class PlacementTests
{
    static UserConfiguredLevel Show => Level.instance.userConfiguratedLevelref;

    /// <summary>The floor point under a screen point, seen through the placement camera.</summary>
    static Vector3 Floor(Vector3 screen)
    {
        Ray r = CameraMovement.instance.placementCam.ScreenPointToRay(screen);
        return r.origin - r.direction * (r.origin.y / r.direction.y);
    }

    /// <summary>Drags the rack's list entry by (dx, dy) and releases it; returns the point it was released over.</summary>
    static Vector3 DragRack(string rack, int dx, int dy)
    {
        TestGame.Play(rack + " OnPress true", rack + " OnDrag 0,2", rack + " OnDrag " + dx + "," + dy);
        Vector3 p = Floor(Input.mousePosition);
        TestGame.Play(rack + " OnPress false");
        return p;
    }

    static Frame[] Frames => Object.FindObjectsOfType(typeof(Frame)).Cast<Frame>().ToArray();

    [Fact]
    public void DraggedRackStandsWherePointedInsideTheAreaOnly()
    {
        TestGame.Start();
        TestGame.NewShowWithSong();
        Vector3 at = DragRack("Fountains", 700, 198);
        PlacedObject po = Assert.Single(Show.placedObjects);
        Assert.Equal(1, po.userConfiguredFrameID);
        Assert.Equal(0, po.placementArea);
        Assert.True(Vector3.Distance(at, po.position) < 0.01f, at + " / " + po.position);
        Frame f = Assert.Single(Frames);
        Assert.Equal(po.placedObjectID, f.placedObjectID);
        Assert.True(Vector3.Distance(at, f.transform.position) < 0.01f);

        // released over the far side of the venue, outside the area: refused
        at = DragRack("Fountains", 500, 500);
        Assert.True(at.z > 20, at.ToString());
        Assert.Single(Show.placedObjects);
        Assert.Single(Frames);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PlacedRacksAreMovedTurnedAndDeletedTheirTriggersGoWithTheLastCopy()
    {
        TestGame.Start();
        TestGame.NewShowWithSong();
        DragRack("Fountains", 500, 248);
        DragRack("Fountains", 700, 248);
        TestGame.Play("PanelManager ShowScreen Sequencer", "wait 1");
        TestGame.Drag("0000Fountains", 600, 398);
        TestGame.Play("PanelManager ShowScreen Placement", "wait 1");
        Assert.Single(Show.timeTriggers, t => t.triggerChannel == 4);

        // the first copy (under 640,360) is pressed and moved, then turned by the gizmo's rotater 62 px to its right
        TestGame.Play("mouse 640,360 down", "mouse 700,380", "mouse 700,380 up", "mouse 762,380 down", "mouse 822,380", "mouse 822,380 up");
        PlacedObject first = Show.GetPlacedObject(0);
        Assert.True(Vector3.Distance(Floor(new Vector3(700, 380)), first.position) < 0.01f, first.position.ToString());
        Assert.Equal(30f, first.rotationEular.y, 2);

        TestGame.Play("Placement/Delete OnClick");
        Assert.Equal(1, Assert.Single(Show.placedObjects).placedObjectID);
        Assert.Single(Show.timeTriggers, t => t.triggerChannel == 4);
        Assert.Single(Frames);

        TestGame.Play("mouse 840,360 down", "mouse 840,360 up", "Placement/Delete OnClick");
        Assert.Empty(Show.placedObjects);
        Assert.Empty(Show.timeTriggers);
        Assert.Empty(Frames);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void SwitchPlaceWrapsAroundTheAreas()
    {
        TestGame.Start();
        TestGame.NewShowWithSong();
        CameraMovement cm = CameraMovement.instance;
        TestGame.Play("Placement AddContent high60", "Placement SwitchPlace");
        Assert.Equal(1, cm.activePlacementArea);
        Assert.True(Vector3.Distance(new Vector3(0, 0, 60), cm.placementCam.transform.position + cm.placementCam.transform.forward * 30) < 0.01f);
        // the pier takes ground racks only: the mortar rack is greyed out and cannot be picked up
        Assert.False(Scene.Find("Peonies").GetComponent<Collider>().enabled);
        TestGame.Play("Placement AddContent floor");
        DragRack("Fountains", 500, 248);
        Assert.Equal(1, Assert.Single(Show.placedObjects).placementArea);

        TestGame.Play("Placement SwitchPlace");
        Assert.Equal(0, cm.activePlacementArea);
        Assert.True((cm.placementCam.transform.position + cm.placementCam.transform.forward * 40).magnitude < 0.01f);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
