using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;

public class MusicTests
{
	static UserConfiguredLevel Show => Level.instance.userConfiguratedLevelref;

	/// <summary>Picks the music list's row showing the title, then the choose button.</summary>
	static void Choose(string title)
	{
		GUI_MusicTrackLineBinding row = TestGame.Get<GUI_MusicLoad>().musicTable.GetComponentsInChildren<GUI_MusicTrackLineBinding>().Single(r => r.label.text == title);
		TestGame.Play("MusicLoad/" + row.name + " OnClick", "MusicLoad/chooseButton OnClick", "wait 4");
	}

	[Fact]
	public void ImportedMp3IsListedAndBecomesTheSong()
	{
		TestGame.Start();
		// tone.mp3: 1.5 s of 440 Hz made with lame at 8 kbit/s, mono 8 kHz: 23 frames of 576 samples
		float mp3Length = 23 * 576 / 8000f, frame = 576 / 8000f;
		TestGame.NewShow();
		// as ImportMusic converts the chosen file, with its callback Test relisting the songs
		AudioClip converted = null;
		NAudioConverter.instance.Convert(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "tone.mp3"), Application.dataPath + "/../Music/tone.wav",
			c => { converted = c; TestGame.Get<GUI_MusicLoad>().SendMessage("Test", c); });
		TestGame.Play("wait 0.5");
		Assert.InRange(converted.length, mp3Length - frame, mp3Length + frame);
		// the choose button takes no click before a row is picked
		TestGame.Play("MusicLoad/chooseButton OnClick", "wait 1");
		Assert.Equal("MusicLoad", pelsara_PanelManager.instance.lastShownScreen);
		Choose("tone.wav");
		Assert.Equal("Placement", pelsara_PanelManager.instance.lastShownScreen);
		Assert.Equal("tone", Show.songClip.name);
		Assert.Equal(converted.length, GUI_Sequencer.instance.songlength);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ShowSavedWithTheBuiltInSongGetsItBackOnReload()
	{
		string folder = TestGame.Start();
		TestGame.NewShowWithSong();
		// saved again under its name, from the save screen and from the result's: one show
		TestGame.Play("PanelManager ShowScreen SaveLevel", "type SaveLevel/inputLevelName Quay", "SaveLevel Save", "SaveLevel Save",
			"PanelManager ShowScreen SaveAndExitLevel", "SaveAndExitLevel Save", "wait 2");
		Assert.Single(UserConfigured.instance.levels, l => l.name == "Quay");
		TestGame.LoadShow(false, 1);
		Assert.Equal("Harbour Beat", Show.songClip.name);
		// a new show after it: the choose button, on since the first pick, takes the first song
		TestGame.Play("Placement ToMenu", "wait 2");
		TestGame.NewShow();
		TestGame.Play("MusicLoad/chooseButton OnClick", "wait 4");
		Assert.Equal("Placement", pelsara_PanelManager.instance.lastShownScreen);
		Assert.Equal("Harbour Beat", Show.songClip.name);
		TestGame.Start(folder);
		TestGame.LoadShow(false, 1);
		Assert.Equal("Quay", Show.name);
		Assert.Equal("Harbour Beat", Show.songClip.name);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SongThatCannotBeReadIsLeftAndOnePastTheSizeRuleWarnsUntilIgnored()
	{
		TestGame.Start();
		Directory.CreateDirectory(Application.dataPath + "/../Music/");
		File.WriteAllText(Application.dataPath + "/../Music/notes.wav", "no sound");
		// 660 s at 50 px a second needs 9 textures of 4096 px, past the 8 allowed beyond 600 s
		using (var w = new WaveFileWriter(Application.dataPath + "/../Music/long.wav", new WaveFormat(1000, 8, 1)))
			w.Write(new byte[660000], 0, 660000);
		TestGame.NewShow();
		Choose("notes.wav");
		Assert.Equal("MusicLoad", pelsara_PanelManager.instance.lastShownScreen);
		Assert.Null(Show.songClip);
		Choose("long.wav");
		Assert.True(Scene.Find("MusicLoadWarning/CenterPanel").GetComponent<pelsara_Panel>().m_Shown);
		TestGame.Play("MusicLoad IgnoreWarning", "wait 4");
		Assert.Equal("Placement", pelsara_PanelManager.instance.lastShownScreen);
		Assert.Equal(660f, GUI_Sequencer.instance.songlength);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
