using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Placement: racks dragged from the Placement list into the venue, moved, removed; areas switched.</summary>
public class PlacementTests
{
    static UserConfiguredLevel Show => Level.instance.userConfiguratedLevelref;

    /// <summary>The floor point under the mouse, seen through the placement camera.</summary>
    static Vector3 Pointed()
    {
        Ray r = CameraMovement.instance.placementCam.ScreenPointToRay(Input.mousePosition);
        return r.origin - r.direction * (r.origin.y / r.direction.y);
    }

    /// <summary>Drags the rack's list entry by (dx, dy) and releases it; returns the point it was released over.</summary>
    static Vector3 DragRack(string rack, int dx, int dy)
    {
        TestGame.Play(rack + " OnPress true", rack + " OnDrag 0,2", rack + " OnDrag " + dx + "," + dy);
        Vector3 p = Pointed();
        TestGame.Play(rack + " OnPress false");
        return p;
    }

    /// <summary>The player's mouse in the venue: press on a placed rack, move, release.</summary>
    static void MouseOnRack(Frame f, Vector3 moveTo)
    {
        Camera cam = CameraMovement.instance.placementCam;
        Input.mousePosition = cam.WorldToScreenPoint(f.transform.position);
        Program.Hover();
        Input.SetMouseButton(0, true);
        Program.Run(0.1f);
        Input.mousePosition = cam.WorldToScreenPoint(moveTo);
        Program.Hover();
        Program.Run(0.1f);
        Input.SetMouseButton(0, false);
        Program.Run(0.1f);
    }

    // racks stand at the top level (the host's store data holds blank Frames of its own)
    static Frame[] Frames => Object.FindObjectsOfType(typeof(Frame)).Cast<Frame>().Where(f => f.transform.parent == null).ToArray();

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
    public void RemovingARackDropsItsTriggersOnlyWithItsLastCopy()
    {
        TestGame.Start();
        TestGame.NewShowWithSong();
        DragRack("Fountains", 500, 248);
        DragRack("Fountains", 700, 248);
        TestGame.Play("PanelManager ShowScreen Sequencer", "wait 1", "0000Fountains OnPress true", "0000Fountains OnDrag 0,2",
            "0000Fountains OnDrag 600,398", "0000Fountains OnPress false", "PanelManager ShowScreen Placement", "wait 1");
        Assert.Single(Show.timeTriggers, t => t.triggerChannel == 4);

        // the player presses on the first copy and moves it; its new spot is kept in the show
        Frame first = Frames.Single(f => f.placedObjectID == 0);
        MouseOnRack(first, new Vector3(-5, 0, 5));
        Assert.True(Vector3.Distance(new Vector3(-5, 0, 5), Show.GetPlacedObject(0).position) < 0.01f, Show.GetPlacedObject(0).position.ToString());

        Placement.instance.DeleteSelected();
        Program.Run(0.1f);
        Assert.Equal(1, Assert.Single(Show.placedObjects).placedObjectID);
        Assert.Single(Show.timeTriggers, t => t.triggerChannel == 4);
        Frame second = Assert.Single(Frames);

        MouseOnRack(second, second.transform.position);
        Placement.instance.DeleteSelected();
        Program.Run(0.1f);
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
