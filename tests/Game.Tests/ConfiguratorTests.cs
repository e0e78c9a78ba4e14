using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rack configurator (build a rack, choose its fuze, preview, save, edit, delete) played through the host's input lines. The 3D view's area is the
/// screen's middle (320..960 x 180..540 px); the selection's items lie 200 px apart from (140,160).
/// On the mortar rack 2x2 the pipes lie at (550,330), (610,330), (550,390), (610,390); on the ground
/// rack 4x1 at x = 550, 610, 670, 730 on y = 330.
/// </summary>
public class ConfiguratorTests
{
    const string Open = "PanelManager ShowScreen Configurator_UserConfigurated", Configure = "PanelManager ShowScreen FrameConfigurator",
        ToggleFuzes = "PanelManager TogglePanel FrameConfigurator Zuenmethode false false false";

    static UserConfiguredFrame Rack(string name) => UserConfigured.instance.frames.Single(f => f.name == name);

    [Fact]
    public void BuiltRacksAreSavedAndReadBackWithTheirSlotsAndChannels()
    {
        string folder = TestGame.Start();
        // shells on the mortar rack (catalogue rack 1), single shots: two pipes filled, previewed
        TestGame.Play(Open, "Configurator_UserConfigurated SwitchDisplayMode x", "Configurator_UserConfigurated AddContent high60",
            "Configurator_UserConfigurated ButtonClickFromImageButton 1", Configure, "wait 1");
        TestGame.Drag("0ConfiguratorItem(Clone)", 410, 168);
        TestGame.Drag("0ConfiguratorItem(Clone)", 470, 228);
        // pressing the 3D view and dragging turns its camera around the rack's middle; once released, a drag turns nothing
        View3DControle view = TestGame.Get<View3DControle>();
        Transform cam = view.view3DCam.transform;
        TestGame.Play("View3DControle OnPress true", "View3DControle OnDrag 40,0", "wait 0.1", "View3DControle OnDrag 40,20", "wait 0.1", "View3DControle OnPress false");
        // 40 px a quarter degree each: 20 degrees round, 5 down from the press's 80
        Assert.True(Vector3.Distance(new Vector3(75, 20, 0), cam.eulerAngles) < 0.01f);
        Assert.True(Vector3.Distance(cam.forward, (view.mouseOrbTarget.position - cam.position).normalized) < 1e-3f);
        Vector3 angles = cam.eulerAngles;
        TestGame.Play("mouse 640,360 down", "mouse 700,400", "wait 0.1", "mouse 700,400 up");
        Assert.Equal(angles, cam.eulerAngles);
        TestGame.Play("FrameConfigurator Preview");
        Assert.Equal(2, LevelSpecificInstances.instance.levelInstances.Count(g => g != null && g.name == "shot"));
        // a name typed and cleared again: nothing is saved, the save screen stays for a name
        const string Name = "type FrameConfigurator/settingsFrameNameInput";
        TestGame.Play("FrameConfigurator ShowSaveScreen", Name + " Twin Peony", Name, "FrameConfigurator Save");
        Assert.Equal("FrameConfigurator", pelsara_PanelManager.instance.lastShownScreen);
        TestGame.Play(Name + " Twin Peony", "FrameConfigurator Save");
        // a cone on the ground rack (catalogue rack 0), on a chain fuze
        TestGame.Play("Configurator_UserConfigurated AddContent floor", "Configurator_UserConfigurated ButtonClickFromImageButton 0", Configure, "wait 1");
        TestGame.Drag("1ConfiguratorItem(Clone)", 270, 168);
        TestGame.Play("FrameConfigurator InitZuendmethode", "FrameConfigurator SelectFuze 1", "FrameConfigurator SaveFuze");
        TestGame.SaveRackAs("Comet Row");
        Assert.Empty(EngineLoop.Exceptions);

        TestGame.Start(folder);
        UserConfiguredFrame twin = Rack("Twin Peony"), comet = Rack("Comet Row");
        Assert.Equal(1, twin.frameID);
        Assert.Equal(new[] { true, false, false, true }, twin.populatedPipeUserConfiguredShellID.Select(id => id != -1));
        Assert.All(twin.populatedPipeUserConfiguredShellID.Where(id => id != -1), id => Assert.Equal(0, UserConfigured.instance.GetShell(id).shellID));
        Assert.Empty(twin.populatedPipeUserConfiguredConeID);
        // single shots: a channel a pipe, none another rack holds; the chain fuze: one for all
        Assert.Equal(4, twin.triggerChannel.Distinct().Count());
        Assert.Empty(twin.triggerChannel.Intersect(UserConfigured.instance.frames.Where(f => f != twin).SelectMany(f => f.triggerChannel)));
        Assert.Equal(new[] { -1, 1, -1, -1 }, comet.populatedPipeUserConfiguredConeID.Select(id => id == -1 ? -1 : UserConfigured.instance.GetCone(id).coneID));
        Assert.Empty(comet.populatedPipeUserConfiguredShellID);
        Assert.Equal(1, comet.fuzeIDOverride);
        Assert.Single(comet.triggerChannel.Distinct());
        // the configurator's racks are previews: the sample show (open by default) gained none
        Assert.Equal(2, UserConfigured.instance.GetLevel(-1, 0).placedObjects.Length);
        // a name with a space, in quotes: the rack is dragged from the placement list into the venue
        TestGame.NewShowWithSong();
        TestGame.Play("Placement AddContent high60");
        TestGame.Drag("\"Twin Peony\"", 700, 248);
        Assert.Equal(twin.userConfiguredFrameID, Assert.Single(Level.instance.userConfiguratedLevelref.placedObjects).userConfiguredFrameID);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void EditingARackAppliesTheChosenFuzeOnlyOnSaveFuze()
    {
        TestGame.Start();
        TestGame.Play(Open, "Configurator_UserConfigurated AddContent high60", "Configurator_UserConfigurated ButtonClickFromImageButton 0", Configure, "wait 1");
        UserConfiguredFrame peonies = Rack("Peonies");
        Assert.All(peonies.populatedPipeUserConfiguredShellID, id => Assert.Equal(Set_EffectType.high60, Settings.instance.GetShell(UserConfigured.instance.GetShell(id).shellID).shellType));
        // its four shells come back as items on the pipes, without new store entries
        Assert.Equal(4, Object.FindObjectsOfType(typeof(DragDropItem_SelteRia)).Count(d => ((DragDropItem_SelteRia)d).transform.parent.name == "PipeIcon3D(Clone)"));
        Assert.Equal(4, UserConfigured.instance.shells.Length);
        // the fuze panel toggled open, as its button does, fills itself
        TestGame.Play(ToggleFuzes, "FrameConfigurator SelectFuze 1");
        Assert.Equal(0, peonies.fuzeIDOverride);
        Assert.Equal(4, peonies.triggerChannel.Distinct().Count());
        TestGame.Play("FrameConfigurator SaveFuze", ToggleFuzes);
        Assert.Equal(1, peonies.fuzeIDOverride);
        Assert.Single(peonies.triggerChannel.Distinct());
        Assert.False(Scene.Find("FrameConfigurator/Zuenmethode").GetComponent<pelsara_Panel>().m_ToggleState);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ANewRackPreviewsWithItsOwnFuzeAfterEditingAChainFuzeRack()
    {
        TestGame.Start();
        // the saved ground rack "Fountains" (chain fuze) opened and saved again, then a new mortar rack
        TestGame.Play(Open, "Configurator_UserConfigurated AddContent floor", "Configurator_UserConfigurated ButtonClickFromImageButton 1", Configure, "wait 1");
        TestGame.Play("FrameConfigurator ShowSaveScreen", "FrameConfigurator Save", "Configurator_UserConfigurated SwitchDisplayMode x",
            "Configurator_UserConfigurated AddContent high60", "Configurator_UserConfigurated ButtonClickFromImageButton 1", Configure, "wait 1");
        TestGame.Drag("0ConfiguratorItem(Clone)", 410, 168);
        TestGame.Drag("0ConfiguratorItem(Clone)", 470, 228);
        // single shots: no fuze line, and the preview fires both pipes at once
        Assert.False(TestGame.Get<GUI_FrameConfiguration>().fuzeLineInstance.GetComponent<LineRenderer>().enabled);
        TestGame.Play("FrameConfigurator Preview");
        Assert.Equal(2, LevelSpecificInstances.instance.levelInstances.Count(g => g != null && g.name == "shot"));
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void DeletingASavedRackRemovesItFromTheListTheShowsAndTheStore()
    {
        string folder = TestGame.Start();
        TestGame.Play(Open, "Configurator_UserConfigurated AddContent high60");
        GUI_Configurator conf = TestGame.Get<GUI_Configurator>();
        string[] List() => conf.gridContent.GetComponentsInChildren<GUI_ImageButton>().Select(b => b.labelHeader.text).ToArray();
        Assert.Equal(new[] { "Peonies" }, List());
        // the list's icon: the rack's calibre and arrangement
        IconCreator icon = conf.gridContent.GetComponentInChildren<GUI_ImageButton>().iconCreator;
        Assert.Equal("60", icon.frameNormalKalieber.text);
        Assert.Equal("2x2", icon.frameNormalPipearrangement.text);
        TestGame.Play("Configurator_UserConfigurated ButtonClickFromImageButton 0");
        GUI_FrameInfo info = TestGame.Get<GUI_FrameInfo>();
        Assert.Equal("Peonies", info.NameLabel.text);
        Assert.StartsWith("Calibre: 60 mm\n\nMortars: 4\nArrangement: 2 x 2\n", info.descriptionlabel.text);
        Assert.Contains("Fuze: Single shots\n", info.descriptionlabel.text);
        TestGame.Play("FrameInfo Delete");
        Assert.Empty(List());
        Assert.Empty(EngineLoop.Exceptions);

        TestGame.Start(folder);
        Assert.DoesNotContain(UserConfigured.instance.frames, f => f.name == "Peonies");
        UserConfiguredLevel sample = UserConfigured.instance.GetLevel(-1, 0);
        Assert.DoesNotContain(sample.placedObjects, p => p.userConfiguredFrameID == 0);
        Assert.DoesNotContain(sample.timeTriggers, t => t.userConfiguredFrameID == 0);
        Assert.Empty(UserConfigured.instance.shells);
    }

    [Fact]
    public void EffectInfoShowsAShellsData()
    {
        TestGame.Start();
        TestGame.Play(Open, "Configurator_UserConfigurated SwitchDisplayMode x", "Configurator_UserConfigurated AddContent high60",
            "Configurator_UserConfigurated ButtonClickFromImageButton 1", Configure, "wait 1", "0ConfiguratorItem(Clone) OnClick");
        Assert.True(Scene.Find("EffectInfo/Panel").GetComponent<pelsara_Panel>().m_Shown);
        EffektInfo info = TestGame.Get<EffektInfo>();
        Assert.Equal("Red Peony", info.labelHead.text);
        Assert.Equal("Calibre: 60 mm\n\nClimb height: 60 m\nClimb time: " + 2.5f + " s\nEffect time: 3 s\n\nA red peony burst.", info.labelDescription.text);
        TestGame.Play("PanelManager HideScreen EffectInfo \"\" false");
        Assert.False(Scene.Find("EffectInfo/Panel").GetComponent<pelsara_Panel>().m_Shown);
        Assert.Empty(EngineLoop.Exceptions);
    }
}
