using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The sequencer: triggers and camera cuts laid on the timeline. Drops go through the host's pointer as in the README: the selection's
/// first slot lies under the song's start, one second is 50 px, track row 1 is 400 px above the
/// slot (rows 64 px apart), the camera row 502 px.
/// </summary>
public class SequencerTests
{
    static UserConfiguredLevel Show => Level.instance.userConfiguratedLevelref;

    static bool Listed(string name) => GUI_Sequencer.instance.selectionGrid.transform.Cast<Transform>().Any(t => t.name == name);

    static void OpenSequencer(bool withRacks)
    {
        TestGame.Start();
        TestGame.NewShowWithSong();
        if (withRacks)
            TestGame.PlaceBothSavedRacks();
        TestGame.Play("PanelManager ShowScreen Sequencer", "wait 1");
    }

    [Fact]
    public void TriggersOnARowKeepClearAndGoBackWhenDraggedOff()
    {
        OpenSequencer(true);
        TestGame.Drag("0000Fountains", 600, 398);
        UserConfiguredTimeTrigger fountains = Assert.Single(Show.timeTriggers);
        Assert.Equal(4, fountains.triggerChannel);
        Assert.Equal(12f, fountains.startTime, 3);
        Assert.Equal(1, fountains.lineIndex);
        Assert.False(Listed("0000Fountains"));

        // a shell (2.5 s + 3 s) dropped at 10 s would run into it: it is pulled back to end before it
        TestGame.Drag("0001Peonies000", 500, 398);
        Assert.Equal(12f - 5.5f - 0.001f, Show.timeTriggers.Single(t => t.triggerChannel == 0).startTime, 3);
        // another dropped at 11.5 s cannot fit between it and the Fountains: refused, its button stays listed
        TestGame.Drag("0001Peonies001", 575, 398);
        Assert.DoesNotContain(Show.timeTriggers, t => t.triggerChannel == 1);
        Assert.True(Listed("0001Peonies001"));

        // pressing a listed button selects its rack: the rack is marked, the other is not
        TestGame.Play("0001Peonies002 OnPress true", "0001Peonies002 OnPress false");
        Frame peonies = Show.placedObjects.Single(p => p.userConfiguredFrameID == 0).instance;
        Frame fountainRack = Show.placedObjects.Single(p => p.userConfiguredFrameID == 1).instance;
        Assert.True(peonies.goSelectionMarker.activeSelf);
        Assert.Equal(peonies.transform.position, peonies.goSelectionMarker.transform.position);
        Assert.False(fountainRack.goSelectionMarker.activeSelf);

        // dragged off the rows back onto the list, the trigger is removed and its button listed again
        TestGame.Drag("0000Fountains", -600, -402);
        Assert.DoesNotContain(Show.timeTriggers, t => t.triggerChannel == 4);
        Assert.True(Listed("0000Fountains"));

        // on row 3, a trigger covering a shorter one whole is pulled back to end before it; one
        // that would then start before the song does is refused
        Assert.True(Show.AddTimeTrigger(new UserConfiguredTimeTrigger { timeTriggerID = -1, startTime = 10, duration = 1, lineIndex = 3 }));
        var cover = new UserConfiguredTimeTrigger { timeTriggerID = -1, startTime = 3, duration = 9, lineIndex = 3 };
        Assert.True(Show.AddTimeTrigger(cover));
        Assert.Equal(10f - 9f - 0.001f, cover.startTime, 3);
        Assert.False(Show.AddTimeTrigger(new UserConfiguredTimeTrigger { timeTriggerID = -1, startTime = 0.5f, duration = 2, lineIndex = 3 }));
        Assert.Equal(2, Show.timeTriggers.Count(t => t.lineIndex == 3));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void CameraCutsFillTheSong()
    {
        OpenSequencer(false);
        TestGame.Play("Sequencer ToggleCam");
        DropCam(0, 0.04f);
        DropCam(1, 8);
        Assert.Equal(new[] { "Quay", "Water" }, Cuts.Select(c => c.name));
        Assert.Equal(new[] { 8f, 12f }, Cuts.Select(c => c.duration));
        // dropped on the second cut, half a second after it: pushed to a second after it
        DropCam(2, 8.5f);
        Assert.Equal(new[] { 0f, 8f, 9f }, Cuts.Select(c => c.startTime));
        Assert.Equal(new[] { 8f, 1f, 11f }, Cuts.Select(c => c.duration));
        // the second cut dragged back onto the list: the first runs on to the third
        TestGame.Drag("1CameraChild", -400, -504);
        Assert.Equal(new[] { "Quay", "Tower" }, Cuts.Select(c => c.name));
        Assert.Equal(new[] { 9f, 11f }, Cuts.Select(c => c.duration));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>Drags camera id's button from the list onto the camera row at that second.</summary>
    static void DropCam(int id, float second)
    {
        float x = Scene.UICam.WorldToScreenPoint(Scene.Find("SelectionGrid/" + id).transform.position).x;
        string lifted = "DragDropRoot/" + id;
        TestGame.Play("SelectionGrid/" + id + " OnPress true", "SelectionGrid/" + id + " OnDrag 0,2", lifted + " OnDrag " + Mathf.RoundToInt(40 + second * 50 - x) + ",500");
        // over the row, a camera not yet placed shows a bar as long as the shortest cut (1 s)
        Assert.Equal(50, Scene.Find(lifted).GetComponent<GUI_ImageButtonSequencer>().spriteLineDeflagrationTime.width);
        TestGame.Play(lifted + " OnPress false");
    }

    static UserConfiguredCameraSetting[] Cuts => Show.cameraTimeSettings.OrderBy(c => c.startTime).ToArray();

    [Fact]
    public void PlaybackStartsAtThePlayHeadAndMovesIt()
    {
        OpenSequencer(false);
        GUI_SequencerSlider head = GUI_Sequencer.instance.slider;
        TestGame.Play("PlayHead OnDrag 250,0", "PlayHead OnPress false");
        Assert.Equal(5f, head.GetTime(), 3);
        Assert.Equal("00:05:000", GUI_Sequencer.instance.timeCode.text);

        AudioSource song = LevelSpecificInstances.instance.audioSource;
        TestGame.Play("Sequencer Playback");
        Assert.True(song.isPlaying);
        Assert.Same(Show.songClip, song.clip);
        Assert.InRange(song.time, 5f, 5.4f);
        TestGame.Play("wait 1");
        Assert.InRange(head.GetTime(), 6.4f, 6.8f);
        Assert.Equal(song.time, head.GetTime(), 1);

        TestGame.Play("Sequencer Playback");
        Assert.False(song.isPlaying);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
