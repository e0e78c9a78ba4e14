using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's components running in frames under the engine stand-in's loop.
/// </summary>
public class EngineTests
{
    static void LoadSampleShow()
    {
        TestGame.Play("PanelManager ShowScreen Choose", "Choose LoadSzenarios", "PanelManager ShowScreen LoadLevel",
            "LoadLevel/0000000000_Level OnClick", "LoadLevel LoadSelectedLevel", "wait 5");
    }

    [Fact]
    public void NewLevelLoadsItsSceneAndShowsMusicLoadWhileTheClockCounts()
    {
        TestGame.Start();
        float clock = TimeSinceLevelStarted.instance.time;
        TestGame.Play("PanelManager ShowScreen Choose", "PanelManager ShowScreen LevelSelect", "LevelSelect/Level0 OnClick",
            "LevelSelect LoadLevel", "wait 2");
        // Level.LoadIt ran to its end: the scene of level 0 is loaded and the screen after it is shown.
        Assert.Equal("Harbour", Application.loadedLevelName);
        Assert.Equal("MusicLoad", pelsara_PanelManager.instance.lastShownScreen);
        // Five lines of 0.3 s and a wait of 2 s.
        Assert.InRange(TimeSinceLevelStarted.instance.time - clock, 3.45f, 3.55f);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ReloadedShowRecreatesEachRackWithItsOwnPipes()
    {
        TestGame.Start();
        LoadSampleShow();
        UserConfiguredLevel level = Level.instance.userConfiguratedLevelref;
        Assert.Equal(2, level.placedObjects.Length);
        foreach (PlacedObject po in level.placedObjects)
        {
            Frame frame = po.instance;
            UserConfiguredFrame ucf = UserConfigured.instance.GetFrame(po.userConfiguredFrameID);
            Assert.True(frame != null && frame.gameObject.activeInHierarchy);
            Assert.Equal(po.position, frame.transform.position);
            Assert.Equal(4, frame.pipes.Length);
            for (int i = 0; i < 4; i++)
            {
                Pipe pipe = frame.pipes[i];
                // The copy's pipes, not the prefab's.
                Assert.Same(frame.transform, pipe.transform.parent);
                Assert.Equal(ucf.populatedPipeUserConfiguredConeID.Length > i ? ucf.populatedPipeUserConfiguredConeID[i] : -1, pipe.userConfiguredConeID);
                Assert.Equal(ucf.populatedPipeUserConfiguredShellID.Length > i ? ucf.populatedPipeUserConfiguredShellID[i] : -1, pipe.userConfiguredShellID);
                Assert.Equal(ucf.triggerChannel[i], pipe.triggerChannel);
            }
        }
        // Fountains holds cones, Peonies shells.
        Assert.Equal(new[] { 0, 1, 2, 3 }, level.placedObjects[0].instance.pipes.Select(p => p.userConfiguredConeID));
        Assert.Equal(new[] { 0, 1, 2, 3 }, level.placedObjects[1].instance.pipes.Select(p => p.userConfiguredShellID));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PauseFreezesTheShowAndDestroyLandsAtTheEndOfTheFrame()
    {
        TestGame.Start();
        LoadSampleShow();
        // The Fountains' chain fuze lights a cone every 0.5 s from 1 s on.
        TestGame.Play("PanelManager ShowScreen InGame", "InGame StartFireworks", "wait 2.5", "InGame Pause");
        Assert.Equal(0f, Time.timeScale);
        float clock = TimeSinceLevelStarted.instance.time;
        var cones = LevelSpecificInstances.instance.levelInstances.Where(g => g != null && g.name == "cone").ToList();
        Assert.Equal(4, cones.Count);
        TestGame.Play("wait 15");
        // The show clock stands, and the cones' Die coroutines, which stop them after their 6 s,
        // wait on WaitForSeconds: the fountains burn on.
        Assert.Equal(clock, TimeSinceLevelStarted.instance.time);
        Assert.All(cones, c => Assert.True(c.GetComponentInChildren<ParticleSystem>().isPlaying));
        TestGame.Play("InGame Pause", "wait 10");
        Assert.Equal(1f, Time.timeScale);
        // Burnt out, each cone destroyed itself: the list still holds it, and it compares as null.
        Assert.All(cones, c => Assert.True(c == null));

        // Back to the sequencer from the pause screen: the show's objects are destroyed at the end of the frame.
        TestGame.Play("InGame Pause");
        var shots = LevelSpecificInstances.instance.levelInstances.Where(g => g != null).ToList();
        Assert.NotEmpty(shots);
        Program.Do("InGamePause goToSequencer");
        Assert.All(shots, s => Assert.True(s != null));
        EngineLoop.Frame();
        Assert.All(shots, s => Assert.True(s == null));
        TestGame.Play("wait 1");
        Assert.Equal("Sequencer", pelsara_PanelManager.instance.lastShownScreen);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
