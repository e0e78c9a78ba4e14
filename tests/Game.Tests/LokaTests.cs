using System;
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
		Assert.Equal("NOTFOUND!$_NO_SUCH_KEY", loka.Translate("$_NO_SUCH_KEY"));
		// the entries hold no French: an empty translation shows the key
		loka.ChangeLanguage("Français");
		Assert.Equal("$_LABEL_LOADING", loka.Translate("$_LABEL_LOADING"));
		loka.ChangeLanguage("Klingon");
		Assert.Equal(Loka.Language.English, loka.activeLanguage);
	}

	/// <summary>The language scene as it would hold its window: built and woken by hand (the host starts in "main").</summary>
	static GUI_LanguageWindow LanguageScene()
	{
		GameObject go = new GameObject("LanguageChoose");
		go.SetActive(false);
		GUI_LanguageWindow w = Fill.Add<GUI_LanguageWindow>(go);
		Fill.Comp(w);
		go.SetActive(true);
		EngineLoop.Frame();
		return w;
	}

	[Fact]
	public void FirstStartChoosesTheLanguageLaterStartsGoToMain()
	{
		string folder = TestGame.Start();
		GUI_LanguageWindow w = LanguageScene();
		Assert.Equal("English", w.languagePopupList.value);
		Assert.NotEqual("main", Application.loadedLevelName);
		w.languagePopupList.value = "French";
		w.ChangeLanguage();
		TestGame.Start(folder);
		w = LanguageScene();
		Assert.Equal("French", w.languagePopupList.value);
		Assert.Equal("main", Application.loadedLevelName);
		Assert.Equal(Loka.Language.French, Loka.instance.activeLanguage);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void LanguageChosenInOptionsRelabelsAndIsBackAfterRestart()
	{
		string folder = TestGame.Start();
		TestGame.Play("PanelManager ShowScreen Options", "set Options/languagePopupList Deutsch");
		Assert.Equal("Vorschau", View3DControle.instance.previewButton.label.text);
		TestGame.Start(folder);
		Assert.Equal(Loka.Language.German, Loka.instance.activeLanguage);
		Assert.Equal("Deutsch", TestGame.Get<GUI_Options>().languagePopupList.value);
		Assert.Equal("Vorschau", View3DControle.instance.previewButton.label.text);
		// the load list dates its sample show in the language's format
		TestGame.Play("PanelManager ShowScreen Choose", "Choose LoadSzenarios", "PanelManager ShowScreen LoadLevel", "LoadLevel/0000000000_Level OnClick");
		Assert.Equal("Erstellt: " + DateTime.FromBinary(-8587987110386475025).ToString("dd MM yyyy HH:mm"), TestGame.Get<GUI_LoadLevel>().labelDescription.text);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void VolumesAndWindowModeAreAppliedAndKept()
	{
		string folder = TestGame.Start();
		TestGame.Play("PanelManager ShowScreen Options", "Options ChangeOverall -0.5", "Options ChangeMusic -2");
		Assert.Equal(0f, LevelSpecificInstances.instance.audioSource.volume);
		TestGame.Play("set Options/sliderMusic 0.6", "Options/toogleWindowMode OnClick");
		Assert.Equal(0.3f, LevelSpecificInstances.instance.audioSource.volume, 4);
		Assert.Equal(0.3f, BackGoundSound.instance.audioSource.volume, 4);
		Application.Quit();
		Screen.fullScreen = false;
		try
		{
			TestGame.Play("set Options/resolutionPopupList 1920 x 1080");
			Assert.Equal(1920, Screen.width);
			TestGame.Start(folder);
			Assert.Equal(0.5f, TestGame.Get<GUI_Options>().sliderOverAll.value);
			Assert.Equal(0.3f, LevelSpecificInstances.instance.audioSource.volume, 4);
			Assert.True(Screen.fullScreen);
		}
		finally { Screen.SetResolution(1280, 720, false); }
	}
}
