/*
 * Drives the panel manager through scripted commands and checks what each screen change leaves
 * behind: where panels sit, whether they are shown, faded or folded, and what a screen's init and
 * de-init did. Each test starts a fresh game, then steps frames with Play or EngineLoop.Frame,
 * because panels only reach their target positions after frames have run. Every test ends by
 * asserting that no exception was logged during those frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests
{
    /// <summary>
    /// Looks up a panel instance by screen name and panel name; most screens have a single child
    /// named "Panel".
    /// </summary>
    static pelsara_Panel Panel(string screen, string panel = "Panel") => pelsara_PanelManager.instance.GetPanelInst(screen, panel);

    [Fact]
    public void ShowingAScreenRunsItsInitAndDeInitsTheOneBefore()
    {
        TestGame.Start();
        GUI_Credits credits = TestGame.Get<GUI_Credits>();
        // after a slow frame the first entry comes at once, with the screen's width known
        EngineLoop.Frame(0.25f);
        pelsara_PanelManager.ShowScreen("Credits");
        Assert.True(credits.routineIsRunning);
        Assert.True(pelsara_PanelManager.instance.ArePanelsMoving());
        // Right after ShowScreen the panel is still travelling, so it is not yet at its on-screen
        // position.
        Assert.NotEqual(Panel("Credits").m_PositionOnScreen, Panel("Credits").transform.localPosition);
        // Three seconds of frames are enough for the move to finish, so the positions checked next
        // are final.
        TestGame.Play("wait 3");
        Assert.False(pelsara_PanelManager.instance.ArePanelsMoving());
        Assert.Equal(Panel("Credits").m_PositionOnScreen, Panel("Credits").transform.localPosition);
        // The screen shown before is moved to its off-screen spot and faded out to alpha 0, not
        // merely covered.
        Assert.Equal(Panel("MainMenu").m_PositionOffScreen, Panel("MainMenu").transform.localPosition);
        Assert.Equal(0, Panel("MainMenu").m_Panel.alpha);
        Assert.Contains(credits.root.GetComponentsInChildren<UILabel>(), l => l.text == "Credits");

        TestGame.Play("PanelManager ShowScreen MainMenu");
        // Switching away runs the credits screen's de-init, which stops its routine and destroys
        // every row it built under root.
        Assert.False(credits.routineIsRunning);
        Assert.Equal(0, credits.root.transform.childCount);
        Assert.Equal("MainMenu", pelsara_PanelManager.instance.lastShownScreen);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void ToggledPanelsFoldAwayAndComeBack()
    {
        TestGame.Start();
        TestGame.Play("PanelManager ShowScreen Configurator_UserConfigurated", "Configurator_UserConfigurated ButtonClickFromImageButton 0",
            "PanelManager ShowScreen FrameConfigurator", "wait 1");
        pelsara_Panel save = Panel("FrameConfigurator", "SaveScreen");
        // Showing the screen does not open this toggled panel; it waits at its toggle-off spot
        // until ShowSaveScreen is called.
        Assert.Equal(save.m_PositionToggleOff, save.transform.localPosition);
        TestGame.Play("FrameConfigurator ShowSaveScreen");
        Assert.Equal(save.m_PositionOnScreen, save.transform.localPosition);
        // a save without a name keeps the panel open; cancel folds it away
        TestGame.Play("type FrameConfigurator/settingsFrameNameInput ", "FrameConfigurator Save");
        Assert.Equal(save.m_PositionOnScreen, save.transform.localPosition);
        TestGame.Play("FrameConfigurator CancelSave");
        Assert.Equal(save.m_PositionToggleOff, save.transform.localPosition);
        // Folding away is not hiding: the panel stays flagged as shown while sitting at its
        // toggle-off spot.
        Assert.True(save.m_Shown);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void RowButtonsSendTheirIdToTheirTarget()
    {
        TestGame.Start();
        TestGame.Play("PanelManager ShowScreen Choose", "Choose LoadSzenarios", "PanelManager ShowScreen LoadLevel");
        GUI_LoadLevel load = TestGame.Get<GUI_LoadLevel>();
        UIButtonMessageSS row = Scene.Find("LoadLevel/0000000000_Level").GetComponent<UIButtonMessageSS>();
        // With the row's message component disabled, a click reaches no target, so selectedLevel
        // keeps its unset value of -1.
        row.enabled = false;
        TestGame.Play("LoadLevel/0000000000_Level OnClick");
        Assert.Equal(-1, load.selectedLevel);
        row.enabled = true;
        TestGame.Play("LoadLevel/0000000000_Level OnClick");
        Assert.Equal(0, load.selectedLevel);
        // The selected id fills the detail label with that scenario's name.
        Assert.Equal("Harbour sampler", load.labelName.text);
        Assert.Empty(EngineLoop.Exceptions);
    }

    [Fact]
    public void HelpListsTheEntriesOfTheScreenBeneath()
    {
        TestGame.Start();
        TestGame.NewShowWithSong();
        GUI_HelpScreen help = TestGame.Get<GUI_HelpScreen>();
        // The trailing true opens help over the current screen, so the Placement panel beneath
        // stays shown.
        TestGame.Play("PanelManager ShowScreen Help Panel true");
        Assert.True(Panel("Placement").m_Shown);
        Assert.Equal(new[] { "000:Placing racks", "001:Drag a rack from the list into the venue." }, Rows(help));
        TestGame.Play("PanelManager ShowScreen Sequencer", "wait 1", "PanelManager ShowScreen Help Panel true", "wait 1");
        Assert.Equal("Sequencer", pelsara_PanelManager.instance.lastShownScreen);
        Assert.Equal(new[] { "000:The timeline" }, Rows(help));
        Assert.Empty(EngineLoop.Exceptions);
    }

    /// <summary>
    /// Lists the help table's rows in child order as "name:text"; row names are zero-padded
    /// indices.
    /// </summary>
    static string[] Rows(GUI_HelpScreen help) => help.contentTable.transform.Cast<Transform>().Select(t => t.name + ":" + t.GetComponent<UILabel>().text).ToArray();
}
