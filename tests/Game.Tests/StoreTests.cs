/*
 * Round-trips a show through disk: a level saved in one run must read back identically in a fresh
 * run pointed at the same folder, and deleted or unsaved shows must not survive a restart.
 * Describe flattens a level into one string so a single equality check covers every field, placed
 * object, trigger and camera cut.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// The "R" format gives round-trip float text, so a value altered by saving and loading changes
    /// the string.
    /// </summary>
    static string R(float f) => f.ToString("R");
    static string V(Vector3 v) => R(v.x) + "," + R(v.y) + "," + R(v.z);

    static string Describe(UserConfiguredLevel l) => string.Join("|", new[] { l.name, l.userConfiguredLevelID + "", l.levelID + "", l.date + "", l.isSzenario + "", l.assetpath, l.songpath }
        .Concat(l.placedObjects.Select(p => p.placedObjectID + " " + p.userConfiguredFrameID + " " + V(p.position) + " " + V(p.rotationEular)))
        .Concat(l.timeTriggers.Select(t => string.Join(" ", t.timeTriggerID, t.triggerChannel, t.userConfiguredFrameID, t.userConfiguredShellID, t.userConfiguredConeID, t.placedObjectID, t.pipeIndex, R(t.startTime), R(t.duration), t.lineIndex)))
        .Concat(l.cameraTimeSettings.Select(c => c.cameraSettingID + " " + c.name + " " + R(c.startTime) + " " + R(c.duration))));

    [Fact]
    public void ShowSavedInOneRunReadsBackEqualAndLoadsInTheNext()
    {
        // Start returns the save folder; passing it back to Start later simulates the next run
        // reading the same files.
        string folder = TestGame.Start();
        TestGame.LoadShow(true, 0);
        TestGame.Play("PanelManager ShowScreen Sequencer", "wait 1");
        GUI_SequenceLine camLine = Scene.Find("002Camera").GetComponent<GUI_SequenceLine>();
        // The two cuts are placed straight on the camera row, giving the saved show 2 camera
        // settings next to its 5 loaded triggers.
        camLine.PlaceCam(-1, "Quay", 0, 4);
        camLine.PlaceCam(-1, "Tower", 6.5f, 3);
        TestGame.Play("Sequencer SaveLevel", "type SaveLevel/inputLevelName Night", "SaveLevel Save");
        UserConfiguredLevel saved = Level.instance.userConfiguratedLevelref;
        Assert.Equal("Night", saved.name);
        Assert.Equal(2, saved.placedObjects.Length);
        Assert.Equal(5, saved.timeTriggers.Length);
        Assert.Equal(2, saved.cameraTimeSettings.Length);
        string before = Describe(saved);

        // Restarting reloads everything from disk, so equal descriptions mean nothing was lost or
        // altered by saving.
        TestGame.Start(folder);
        Assert.Equal(before, Describe(UserConfigured.instance.levels.Single(l => l.name == "Night")));
        TestGame.LoadShow(false, 1);
        UserConfiguredLevel loaded = Level.instance.userConfiguratedLevelref;
        Assert.Equal("Placement", pelsara_PanelManager.instance.lastShownScreen);
        Assert.Equal("Night", loaded.name);
        // The song is restored as a clip by name, not only kept as a path string.
        Assert.Equal("Harbour Beat", loaded.songClip.name);
        Assert.All(loaded.placedObjects, p => Assert.NotNull(p.instance));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DeletedShowsAndUnsavedShowsAreGone()
    {
        string folder = TestGame.Start();
        TestGame.LoadShow(true, 0);
        // A freshly loaded or new show carries a "%_" name until the player saves it under a name
        // of their own.
        Assert.StartsWith("%_", Level.instance.userConfiguratedLevelref.name);
        TestGame.Play("PanelManager ShowScreen SaveLevel", "type SaveLevel/inputLevelName Mine", "SaveLevel Save", "Placement ToMenu", "wait 2");
        // a new show not saved, then back to the menu: the "%_" show is dropped
        TestGame.NewShow();
        Assert.Equal("%_SavedGame", Level.instance.userConfiguratedLevelref.name);
        TestGame.Play("MusicLoad Menu", "wait 2");
        Assert.Equal("MainMenu", pelsara_PanelManager.instance.lastShownScreen);
        // After returning to the menu the unsaved "%_SavedGame" show is gone, leaving the sample
        // scenario and the named save.
        Assert.Equal(new[] { "$_SAMPLE_HARBOUR", "Mine" }, UserConfigured.instance.levels.Select(l => l.name));

        int mine = UserConfigured.instance.levels[1].userConfiguredLevelID;
        TestGame.Play("PanelManager ShowScreen Choose", "Choose LoadLevels", "PanelManager ShowScreen LoadLevel", "LoadLevel/0000000001_Level OnClick", "LoadLevel DeleteSelected", "wait 1");
        Assert.Null(UserConfigured.instance.GetLevel(-1, mine));
        GUI_LoadLevel load = TestGame.Get<GUI_LoadLevel>();
        Assert.DoesNotContain(load.buttonInstances, b => b != null && b.name.EndsWith("_Level"));
        // nothing is selected after the delete: load and delete wait for another row
        Assert.Equal(-1, load.selectedLevel);
        // Both action colliders are off, so neither load nor delete can fire until another row is
        // chosen.
        Assert.False(load.loadColider.enabled || load.deleteColider.enabled);
        TestGame.Start(folder);
        // The delete reached disk as well: a fresh run from the same folder finds only the sample.
        Assert.Equal(new[] { "$_SAMPLE_HARBOUR" }, UserConfigured.instance.levels.Select(l => l.name));
        Assert.Empty(EngineLoop.Exceptions);
    }
}
