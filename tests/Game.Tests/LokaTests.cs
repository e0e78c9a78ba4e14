/*
 * Drives the game through TestGame to check localisation and options: the active language and its
 * fallbacks, the language window on a first start and its skip on later starts, quitting, and
 * whether language, volumes and window mode come back after a restart. A test keeps the folder its
 * first Start returns and passes it to a later Start, so the restarted game reads what the first
 * run saved.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

public class LokaTests
{
	[Fact]
	public void TranslateGivesTheActiveLanguageOrTheKey()
	{
		TestGame.Start();
		Loka loka = Loka.instance;
		Assert.Equal("Loading", loka.Translate("$_LABEL_LOADING"));
		loka.ChangeLanguage("Deutsch");
		Assert.Equal("Lädt", loka.Translate("$_LABEL_LOADING"));
		// A key with no entry comes back prefixed with NOTFOUND!, while an empty translation gives
		// the bare key.
		Assert.Equal("NOTFOUND!$_NO_SUCH_KEY", loka.Translate("$_NO_SUCH_KEY"));
		// the entries hold no French: an empty translation shows the key
		loka.ChangeLanguage("Français");
		Assert.Equal("$_LABEL_LOADING", loka.Translate("$_LABEL_LOADING"));
		// An unknown language name makes English active, not the French chosen before.
		loka.ChangeLanguage("Klingon");
		Assert.Equal(Loka.Language.English, loka.activeLanguage);
	}

	static string Label(string name) => Scene.Find(name).GetComponent<UILabel>().text;

	[Fact]
	public void FirstStartAsksTheLanguageLaterStartsGoStraightToTheMenu()
	{
		// the splash, then the window with the system language preselected
		string folder = TestGame.Start(language: null);
		Assert.Equal("LanguageChoose", Application.loadedLevelName);
		Assert.Equal(new[] { "English", "Deutsch" }, Scene.Find("languagePopupList").GetComponent<UIPopupList>().items);
		Assert.Equal("English", Scene.Find("languagePopupList").GetComponent<UIPopupList>().value);
		TestGame.Play("set LanguageChoose/languagePopupList Deutsch", "LanguageChoose/Continue OnClick");
		Assert.Equal("MainMenu", pelsara_PanelManager.instance.lastShownScreen);
		Assert.Equal("Spielen", Label("PlayLabel"));
		Assert.Equal("2.8", Label("Version"));
		Assert.Equal("LogoGerman", Scene.Find("Logo").GetComponent<UITexture>().mainTexture.name);

		// a second start passes the window by itself; the racks' label is smaller in German once the menu shows again
		TestGame.Start(folder, language: null);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Equal("Spielen", Label("PlayLabel"));
		TestGame.Play("PanelManager ShowScreen Options", "PanelManager ShowScreen MainMenu");
		Assert.Equal(12, Scene.Find("RacksLabel").GetComponent<UILabel>().fontSize);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void QuitEndsTheLoop()
	{
		TestGame.Start();
		TestGame.Play("MainMenu/Panel/Quit OnClick");
		// The frame count taken after Quit must not move while later lines are played, which shows
		// the loop no longer steps.
		int frame = Time.frameCount;
		TestGame.Play("wait 1", "PanelManager ShowScreen Options");
		Assert.Equal(frame, Time.frameCount);
		Assert.True(EngineLoop.HasQuit);
	}

	[Fact]
	public void LanguageChosenInOptionsRelabelsAndIsBackAfterRestart()
	{
		string folder = TestGame.Start();
		TestGame.Play("PanelManager ShowScreen Options", "set Options/languagePopupList Deutsch");
		Assert.Equal("Vorschau", Label("previewButton"));
		TestGame.Start(folder);
		Assert.Equal(Loka.Language.German, Loka.instance.activeLanguage);
		Assert.Equal("Deutsch", TestGame.Get<GUI_Options>().languagePopupList.value);
		Assert.Equal("Vorschau", Label("previewButton"));
		// the load list dates its sample show in the language's format
		TestGame.Play("PanelManager ShowScreen Choose", "Choose LoadSzenarios", "PanelManager ShowScreen LoadLevel", "LoadLevel/0000000000_Level OnClick");
		Assert.Equal("Erstellt: " + DateTime.FromBinary(-8587987110386475025).ToString("dd MM yyyy HH:mm"), TestGame.Get<GUI_LoadLevel>().labelDescription.text);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void VolumesAndWindowModeAreAppliedAndKept()
	{
		string folder = TestGame.Start();
		// the steps are read with their period where the culture writes a comma
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The old culture is put back in finally so that other tests on this thread keep theirs.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		// Overall goes down 0.5 to the 0.5 read back after the restart, and music -2 takes the
		// music to 0, so the source is silent.
		try { TestGame.Play("PanelManager ShowScreen Options", "Options ChangeOverall -0.5", "Options ChangeMusic -2"); }
		finally { Thread.CurrentThread.CurrentCulture = culture; }
		Assert.Equal(0f, LevelSpecificInstances.instance.audioSource.volume);
		TestGame.Play("set Options/sliderMusic 0.6", "Options/toogleWindowMode OnClick");
		// The applied volume is overall times music: 0.5 × 0.6 = 0.3, for both the level's and the
		// background's source.
		Assert.Equal(0.3f, LevelSpecificInstances.instance.audioSource.volume, 4);
		Assert.Equal(0.3f, BackGoundSound.instance.audioSource.volume, 4);
		Application.Quit();
		Screen.fullScreen = false;
		// The finally puts the screen back to 1280 x 720 windowed, so the resolution and window
		// mode changed here don't carry into other tests.
		try
		{
			TestGame.Play("set Options/resolutionPopupList 1920 x 1080");
			Assert.Equal(1920, Screen.width);
			TestGame.Start(folder);
			Assert.Equal(0.5f, TestGame.Get<GUI_Options>().sliderOverAll.value);
			Assert.Equal(0.3f, LevelSpecificInstances.instance.audioSource.volume, 4);
			// Screen.fullScreen was set false before the restart, so true here comes from the
			// saved window mode.
			Assert.True(Screen.fullScreen);
		}
		finally { Screen.SetResolution(1280, 720, false); }
	}
}
