using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShowTests
{
    const float Frame = 1f / 60f;

    static UserConfiguredLevel Level => global::Level.instance.userConfiguratedLevelref;
    static float Clock => TimeSinceLevelStarted.instance.time;
    static string Screen => pelsara_PanelManager.instance.lastShownScreen;
    static int Lit(UISprite[] stars) => stars.Count(s => s.color == Color.white);

    // A trigger as the sequencer lays it: a shell of a rack, or the whole rack (no shell, no cone).
    static bool Trigger(float start, int line, int frame, int shell = -1, int channel = 0) =>
        Level.AddTimeTrigger(new UserConfiguredTimeTrigger { timeTriggerID = -1, triggerChannel = channel, startTime = start, duration = 2, lineIndex = line,
            userConfiguredFrameID = frame, userConfiguredShellID = shell, userConfiguredConeID = -1 });

    /// <summary>Both saved racks placed, a 6 s song at 60 bpm made here, the Peonies' first shell
    /// triggered on beat 2 and the Fountains (four cones on a 0.5 s chain fuze) on beat 4.</summary>
    static void BuildShow()
    {
        TestGame.Start();
        TestGame.NewShowWithSong();
        TestGame.PlaceBothSavedRacks();
        Level.songClip = Catalogue.Beat("Test Beat", 6, 60);
        Assert.True(Trigger(2, 1, 0, shell: 0, channel: 0));
        Assert.True(Trigger(4, 2, 1, channel: 4));
        TestGame.Play("PanelManager ShowScreen InGame");
    }

    [Fact]
    public void ShowFiresThePipesOnTheirBeatsAndEndsOnTheResult()
    {
        BuildShow();
        TestGame.Play("Options ChangeEffects -0.5", "InGame ToggleRecord", "InGame StartFireworks");
        List<GameObject> made = LevelSpecificInstances.instance.levelInstances;
        var fired = new List<string>();
        float resultAt = -1;
        bool burst = false, light = false, sound = false;
        while (Clock < 11)
        {
            EngineLoop.Frame(Frame);
            while (fired.Count < made.Count) fired.Add(made[fired.Count].name + "@" + Clock.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
            if (resultAt < 0 && Screen == "Result") resultAt = Clock;
            GameObject shot = made.FirstOrDefault(g => g != null && g.name == "shot");
            if (shot != null)
            {
                AudioSource audio = shot.GetComponent<AudioSource>();
                Assert.Equal(0.5f, audio.volume);
                sound |= audio.isPlaying;
                light |= shot.GetComponent<Light>() != null;
                burst |= shot.GetComponentsInChildren<ParticleSystem>().Length > 1;
            }
            if (Clock > 3 && Clock < 5) Assert.True(TestGame.Get<AVREC>().recording);
        }
        Assert.Equal(new[] { "shot@2.0", "cone@4.0", "cone@4.5", "cone@5.0", "cone@5.5" }, fired);
        Assert.True(light && burst && sound);
        Assert.InRange(resultAt, 6f, 6.1f);
        Assert.False(TestGame.Get<AVREC>().recording);
        Assert.All(made, g => Assert.True(g == null));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void LeavingAPlayingShowLeavesNothingRunningAndTheNextShowPlays()
    {
        BuildShow();
        TestGame.Play("InGame StartFireworks", "wait 1", "button Pause", "InGamePause goToMenu", "wait 5");
        Assert.Equal("MainMenu", Screen);
        // the show's triggers (2 s and 4 s) fire nothing in the menu, and only the menu music plays
        Assert.Empty(LevelSpecificInstances.instance.levelInstances);
        AudioSource playing = Assert.Single(Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>(), a => a.isPlaying);
        Assert.Equal("menu", playing.clip.name);
        // the next show places, sequences and plays its rack
        TestGame.NewShowWithSong();
        TestGame.Drag("Fountains", 500, 248);
        TestGame.Play("PanelManager ShowScreen Sequencer", "wait 1");
        TestGame.Drag("0000Fountains", 100, 398);
        TestGame.Play("PanelManager ShowScreen InGame", "InGame StartFireworks", "wait 3");
        Assert.Single(Level.timeTriggers);
        Assert.NotEmpty(LevelSpecificInstances.instance.levelInstances);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void StarsFollowTheBeatsTheMixAndTheVariety()
    {
        TestGame.Start();
        // A rack of two 100 mm shells (pipes 0 and 3) in the catalogue's mortar rack for them, built as a player does
        TestGame.Play("PanelManager ShowScreen Configurator_UserConfigurated", "Configurator_UserConfigurated SwitchDisplayMode x",
            "Configurator_UserConfigurated AddContent high100", "Configurator_UserConfigurated ButtonClickFromImageButton 2", "PanelManager ShowScreen FrameConfigurator", "wait 1");
        TestGame.Drag("1ConfiguratorItem(Clone)", 410, 168);
        TestGame.Drag("1ConfiguratorItem(Clone)", 470, 228);
        TestGame.SaveRackAs("Chrysanthemums");
        UserConfiguredFrame gold = UserConfigured.instance.frames.Single(f => f.name == "Chrysanthemums");
        TestGame.NewShowWithSong();
        Level.songClip = Catalogue.Beat("Test Beat", 8, 60);
        GUI_Result result = TestGame.Get<GUI_Result>();
        // On every beat, 16 cones (the Fountains rack) and four 60 mm shells: all low, far from the
        // target mix, so one star for the heights.
        for (int i = 0; i < 8; i++) Trigger(i, i, i < 4 ? 1 : 0, shell: i < 4 ? -1 : i == 4 ? 0 : 1);
        TestGame.Play("PanelManager ShowScreen Result");
        Assert.Equal(new[] { 3, 1, 3, 2 }, new[] { Lit(result.beatSyncSprites), Lit(result.hightLevesSprites), Lit(result.effectVariationSprites), Lit(result.overAllSprites) });
        // 12 cones and the two 100 mm shells: 86 % low, 14 % medium, near the target mix.
        Level.DeleteTimeTrigger(0);
        for (int i = 0; i < 5; i++) Trigger(i, i, i < 3 ? 1 : gold.userConfiguredFrameID, shell: i < 3 ? -1 : gold.populatedPipeUserConfiguredShellID[(i - 3) * 3]);
        TestGame.Play("PanelManager ShowScreen Placement", "PanelManager ShowScreen Result");
        Assert.Equal(new[] { 3, 3, 3, 3 }, new[] { Lit(result.beatSyncSprites), Lit(result.hightLevesSprites), Lit(result.effectVariationSprites), Lit(result.overAllSprites) });
        // Half a beat off: no beat stars.
        Level.DeleteTimeTrigger(0);
        for (int i = 0; i < 8; i++) Trigger(i + 0.5f, i, 0, shell: 1);
        TestGame.Play("PanelManager ShowScreen Placement", "PanelManager ShowScreen Result");
        Assert.Equal(new[] { 0, 1, 3, 1 }, new[] { Lit(result.beatSyncSprites), Lit(result.hightLevesSprites), Lit(result.effectVariationSprites), Lit(result.overAllSprites) });
        // An empty show scores nothing.
        Level.DeleteTimeTrigger(0);
        TestGame.Play("PanelManager ShowScreen Placement", "PanelManager ShowScreen Result");
        Assert.Equal(0, Lit(result.overAllSprites) + Lit(result.beatSyncSprites) + Lit(result.hightLevesSprites) + Lit(result.effectVariationSprites));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void PauseKeyStopsAndResumesTheShow()
    {
        BuildShow();
        AudioSource song = LevelSpecificInstances.instance.audioSource;
        pelsara_Panel pauseMenu = Scene.Find("InGamePause/Panel").GetComponent<pelsara_Panel>();
        TestGame.Play("InGame StartFireworks", "wait 1", "button Pause");
        float paused = Clock;
        TestGame.Play("wait 3");
        Assert.Equal(paused, Clock);
        Assert.True(Time.timeScale == 0 && !song.isPlaying && pauseMenu.m_Shown);
        Assert.Empty(LevelSpecificInstances.instance.levelInstances);
        TestGame.Play("button Pause", "wait 1.5");
        Assert.InRange(Clock - paused, 2f, 2.2f); // 1.5 s and 0.3 s after each line
        Assert.True(Time.timeScale == 1 && song.isPlaying && !pauseMenu.m_Shown);
        Assert.Single(LevelSpecificInstances.instance.levelInstances);
        // The pause menu's way back to the sequencer leaves the show stopped and time running.
        TestGame.Play("button Pause", "InGamePause goToSequencer");
        Assert.True(Screen == "Sequencer" && Time.timeScale == 1 && !staticinfo.started && !song.isPlaying);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ReplayStartsClean()
    {
        BuildShow();
        TestGame.Play("InGame StartFireworks", "wait 6.5");
        Assert.Equal("Result", Screen);
        Assert.Contains(LevelSpecificInstances.instance.levelInstances, g => g != null);
        TestGame.Play("Result Replay");
        Assert.True(Screen == "InGame" && !staticinfo.started && !LevelSpecificInstances.instance.audioSource.isPlaying);
        Assert.Empty(LevelSpecificInstances.instance.levelInstances);
        TestGame.Play("InGame StartFireworks", "wait 2.2");
        Assert.Equal(new[] { "shot" }, LevelSpecificInstances.instance.levelInstances.Select(g => g.name));
        TestGame.Play("wait 4");
        Assert.Equal("Result", Screen);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
