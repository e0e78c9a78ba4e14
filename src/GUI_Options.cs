/*
 * Keeps volume levels, window mode, screen resolution and language in sync between the NGUI
 * controls, PlayerPrefs and the running game. Awake restores saved values into the controls, fills
 * the resolution list and applies the music volume once. After that, the slider callbacks and the
 * string step handlers each update one field and save it. For overall and music volume they also
 * push the product of the volumes onto the listed music AudioSources, while effects volume is only
 * stored and exposed through CalcEffectAudio.
 */
using UnityEngine;

public class GUI_Options : SingletonComponent<GUI_Options> {

	public UISlider sliderOverAll;
	public UISlider sliderMusic;
	public UISlider sliderEffects;

	public float overallVolume = 1;
	public float musicVolume = 1;
	public float effectsVolume = 1;

	public UIPopupList languagePopupList;
	public UIPopupList resolutionPopupList;

	public UIToggle toogleWindowMode;

	public AudioSource[] musicAudioSources;

	/// <summary>
	/// A missing key keeps the field default of 1, so a first start shows full volume.
	/// </summary>
	public void Awake() {
		if (PlayerPrefs.HasKey("overallVolume")) {
			overallVolume = PlayerPrefs.GetFloat("overallVolume",overallVolume);		
		} 

		if (PlayerPrefs.HasKey("musicVolume")) {
			musicVolume = PlayerPrefs.GetFloat("musicVolume",musicVolume);		
		} 

		if (PlayerPrefs.HasKey("effectsVolume")) {
			effectsVolume = PlayerPrefs.GetFloat("effectsVolume",effectsVolume);		
		} 

		sliderOverAll.value = overallVolume;
		sliderMusic.value = musicVolume;
		sliderEffects.value = effectsVolume;

		// ChangeFullscreenMode saves the flag as a lowercase string, so only the exact text "true"
		// turns the toggle on, after which the mode is applied and saved again.
		if (PlayerPrefs.HasKey("fullScreen")) {
			toogleWindowMode.value = ((PlayerPrefs.GetString("fullScreen") == "true" ) ? true : false);		
			ChangeFullscreenMode();
		} 
		else {
			toogleWindowMode.value = Screen.fullScreen;
		}


		// Only modes at least 1024 wide and 720 high are listed, and the popup shows the current
		// size only if it matches one of them, otherwise it keeps its prior value.
		for (int i = 0; i < Screen.resolutions.Length; i++) {
			if (Screen.resolutions[i].width >= 1024 && Screen.resolutions[i].height >= 720) {
				resolutionPopupList.items.Add(Screen.resolutions[i].width + " x " + Screen.resolutions[i].height);
				if (Screen.width == Screen.resolutions[i].width && Screen.height == Screen.resolutions[i].height) {
					resolutionPopupList.value = Screen.resolutions[i].width + " x " + Screen.resolutions[i].height;
				}
			}
		}

		// Without a saved flag the system language enum name is used, for example German, which
		// SetLanguagePopupList maps to Deutsch.
		if (PlayerPrefs.HasKey("languageFlag")) {
			SetLanguagePopupList(PlayerPrefs.GetString("languageFlag"));
		}
		else {

			SetLanguagePopupList(Application.systemLanguage.ToString());

		}
        
        Singleton<TrackingManager>.Instance.TrackEvent("Choosen language " + languagePopupList.value,false);

		ChangeMusicAudioSources();
	}

    void Init() {
        Singleton<TrackingManager>.Instance.TrackEvent("Enter Options", true);
    }

	/// <summary>
	/// Accepts either the English or the native name of each of eight languages and selects the
	/// native label, while any other text leaves the popup value unchanged.
	/// </summary>
	void SetLanguagePopupList(string language) {
		switch (language) {
		case "Deutsch":
			languagePopupList.value = "Deutsch";
			break;
		case "German":
			languagePopupList.value = "Deutsch";
			break;
		case "English":
			languagePopupList.value = "English";
			break;
		case "Englisch":
			languagePopupList.value = "English";
			break;
		case "French":
			languagePopupList.value = "Français";
			break;
		case "Français":
			languagePopupList.value = "Français";
			break;
		case "Spanish":
			languagePopupList.value = "Español";
			break;
		case "Español":
			languagePopupList.value = "Español";
			break;
		case "Dutch":
			languagePopupList.value = "Nederlands";
			break;
		case "Nederlands":
			languagePopupList.value = "Nederlands";
			break;
		case "Japanese":
			languagePopupList.value = "日本語";
			break;
		case "日本語":
			languagePopupList.value = "日本語";
			break;
		case "Korean":
			languagePopupList.value = "한국어";
			break;
		case "한국어":
			languagePopupList.value = "한국어";
			break;
		case "Chinese":
			languagePopupList.value = "中国（简体中文）";
			break;
		case "中国（简体中文）":
			languagePopupList.value = "中国（简体中文）";
			break;
		default :
			break;

		} 
	}

	public void OnSliderChangeOverall () {
		overallVolume = sliderOverAll.value;
        
		PlayerPrefs.SetFloat("overallVolume",overallVolume);

		ChangeMusicAudioSources();
	}

	/// <summary>
	/// value is a signed step, such as "0.1" or "-0.1", with a period whatever the culture; the
	/// result is clamped to 0..1.
	/// </summary>
	void ChangeOverall (string value){
		// Example: overallVolume 0.95 with step "0.1" gives 1.05, which is clamped to 1 before the
		// slider and PlayerPrefs see it.
		float valueChange = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		overallVolume += valueChange;

		if (overallVolume > 1f) {
			overallVolume = 1;
		}

		if (overallVolume < 0f) {
			overallVolume = 0;
		}

		sliderOverAll.value = overallVolume;

		PlayerPrefs.SetFloat("overallVolume",overallVolume);

		ChangeMusicAudioSources();
	}

	public void OnSliderChangeMusic () {
		musicVolume = sliderMusic.value;

        PlayerPrefs.SetFloat("musicVolume", musicVolume);
		ChangeMusicAudioSources();
	}

	/// <summary>
	/// Same stepping as ChangeOverall, so musicVolume 0.05 with "-0.1" gives -0.05, which is
	/// clamped to 0, then saved and applied to the music sources.
	/// </summary>
	void ChangeMusic (string value){
		float valueChange = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		musicVolume += valueChange;

		if (musicVolume > 1f) {
			musicVolume = 1;
		}

		if (musicVolume < 0f) {
			musicVolume = 0;
		}

		sliderMusic.value = musicVolume;

		PlayerPrefs.SetFloat("musicVolume",musicVolume);

		ChangeMusicAudioSources();

	}

	/// <summary>
	/// Only stores the value and changes no AudioSource, since effects volume is exposed through
	/// CalcEffectAudio.
	/// </summary>
	public void OnSliderChangeEffects () {
		effectsVolume = sliderEffects.value;

		PlayerPrefs.SetFloat("effectsVolume",effectsVolume);

	}

	void ChangeEffects (string value){
		float valueChange = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		effectsVolume += valueChange;

		if (effectsVolume > 1f) {
			effectsVolume = 1;
		}

		if (effectsVolume < 0f) {
			effectsVolume = 0;
		}

		sliderEffects.value = effectsVolume;

		PlayerPrefs.SetFloat("effectsVolume",effectsVolume);

	}

	/// <summary>
	/// Example: overall 0.5 and music 0.8 give 0.4.
	/// </summary>
	public float CalcMusicAudio() {
		return	1f * overallVolume * musicVolume;
	}

	public float CalcEffectAudio() {
		return	1f * overallVolume * effectsVolume;

	}

	/// <summary>
	/// The null check lets this run while no LevelSpecificInstances instance exists; when one does,
	/// its audioSource gets the same volume.
	/// </summary>
	public void ChangeMusicAudioSources() {
		for (int i = 0; i < musicAudioSources.Length; i++) {
			musicAudioSources[i].volume = CalcMusicAudio();
		}

		if (LevelSpecificInstances.instance != null) {
			LevelSpecificInstances.instance.audioSource.volume = CalcMusicAudio();
		}
	}




	public void ChangeLanguage() {
		ChangeLanguage(languagePopupList.value);
	}

	public void ChangeLanguage(string language) {
		Loka.instance.ChangeLanguage(language);
		Loka.instance.TranslateAll();

		Singleton<TrackingManager>.Instance.TrackEvent("Changed language to " + language,false);

	}

	/// <summary>
	/// Matches the popup text against labels built the same way as in Awake and calls SetResolution
	/// for each match, keeping the current fullscreen state.
	/// </summary>
	public void ChangeResolution() {
		for (int i = 0; i < Screen.resolutions.Length; i++) {
			if (Screen.resolutions[i].width + " x " + Screen.resolutions[i].height == resolutionPopupList.value)
				Screen.SetResolution(Screen.resolutions[i].width,Screen.resolutions[i].height,Screen.fullScreen);
		}
	}

	/// <summary>
	/// Screen.fullScreen is only assigned when it differs from the toggle, but the toggle state is
	/// saved every time.
	/// </summary>
	public void ChangeFullscreenMode() {

		if (toogleWindowMode.value != Screen.fullScreen) {
			Screen.fullScreen = toogleWindowMode.value;
		}
		
		PlayerPrefs.SetString("fullScreen",toogleWindowMode.value.ToString().ToLower());

	}
}
