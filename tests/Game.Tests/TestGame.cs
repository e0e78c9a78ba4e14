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

    /// <summary>A new show on the venue with the built-in song chosen; ends on the Placement screen.</summary>
    public static void NewShowWithSong()
    {
        Play("PanelManager ShowScreen Choose", "PanelManager ShowScreen LevelSelect", "LevelSelect/Level0 OnClick",
            "LevelSelect LoadLevel", "wait 2", "MusicLoad/0000000000 OnClick", "MusicLoad/chooseButton OnClick", "wait 4");
    }
}
