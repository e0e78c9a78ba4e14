using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, in fresh data folders, and plays the player's input lines.
/// </summary>
public static class TestGame
{
    /// <summary>Starts the game; with a folder given, it reuses that folder's saved data, as a second run would.
    /// Where the language window asks (a first start), the player continues with the language given.</summary>
    public static string Start(string folder = null, string language = "English")
    {
        EngineLoop.Reset();
        staticinfo.started = false; // the game's own static: a new run starts with no show going
        GUI_LoadLevel.showSzenarios = false; // and the load screen lists saved shows
        folder = folder ?? Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Application.dataPath = Path.Combine(folder, "Data");
        Application.persistentDataPath = Path.Combine(folder, "persistent");
        Program.Start();
        if (language != null && Application.loadedLevelName == "LanguageChoose")
            Play("set LanguageChoose/languagePopupList " + language, "LanguageChoose/Continue OnClick");
        return folder;
    }

    /// <summary>Plays input lines as the host reads them (see README), each followed by a few frames.</summary>
    public static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Do(line);
            Program.Run(0.3f);
        }
    }

    public static T Get<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    /// <summary>Presses the item, drags it by (0,2) and then by (dx, dy), and releases it.</summary>
    public static void Drag(string item, int dx, int dy)
    {
        Play(item + " OnPress true", item + " OnDrag 0,2", item + " OnDrag " + dx + "," + dy, item + " OnPress false");
    }

    /// <summary>A new show on the venue; ends on the MusicLoad screen, before a song is chosen.</summary>
    public static void NewShow()
    {
        Play("PanelManager ShowScreen Choose", "PanelManager ShowScreen LevelSelect", "LevelSelect/Level0 OnClick", "LevelSelect LoadLevel", "wait 2");
    }

    /// <summary>A new show on the venue with the built-in song chosen; ends on the Placement screen.</summary>
    public static void NewShowWithSong()
    {
        NewShow();
        Play("MusicLoad/0000000000 OnClick", "MusicLoad/chooseButton OnClick", "wait 4");
    }

    /// <summary>On the Placement screen: both saved racks dragged from the list into the venue, the
    /// ground rack Fountains by (500,248), the mortar rack Peonies by (700,248).</summary>
    public static void PlaceBothSavedRacks()
    {
        Drag("Fountains", 500, 248);
        Play("Placement AddContent high60");
        Drag("Peonies", 700, 248);
    }

    /// <summary>Opens a show from the load screen's row: of the sample shows, or of the saved ones.</summary>
    public static void LoadShow(bool samples, int row)
    {
        Play("PanelManager ShowScreen Choose", samples ? "Choose LoadSzenarios" : "Choose LoadLevels", "PanelManager ShowScreen LoadLevel",
            "LoadLevel/" + row.ToString("0000000000") + "_Level OnClick", "LoadLevel LoadSelectedLevel", "wait 5");
    }

    /// <summary>Saves the rack in the configurator under the name typed.</summary>
    public static void SaveRackAs(string name)
    {
        Play("FrameConfigurator ShowSaveScreen", "type FrameConfigurator/settingsFrameNameInput " + name, "FrameConfigurator Save");
    }
}
