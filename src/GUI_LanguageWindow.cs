/*
 * Restores saved volume, fullscreen and language choices at startup and applies the music volume.
 * In Awake each stored value overrides its default; with a stored language the popup is set to it
 * and the main scene loads at once, otherwise all preferences are deleted and the popup is preset
 * from the system language. ChangeLanguage passes the popup value to Loka and retranslates all
 * text.
 */
using UnityEngine;

public class GUI_LanguageWindow: SingletonComponent<GUI_LanguageWindow>
{
    public UIPopupList languagePopupList;

    public float overallVolume = 1f;
    public float musicVolume = 1f;
    public float effectsVolume = 1f;
    public AudioSource[] musicAudioSources;

    public void Awake()
    {
        if (PlayerPrefs.HasKey("overallVolume"))
        {
            overallVolume = PlayerPrefs.GetFloat("overallVolume", overallVolume);
        }
        if (PlayerPrefs.HasKey("musicVolume"))
        {
            musicVolume = PlayerPrefs.GetFloat("musicVolume", musicVolume);
        }
        if (PlayerPrefs.HasKey("effectsVolume"))
        {
            effectsVolume = PlayerPrefs.GetFloat("effectsVolume", effectsVolume);
        }
        if (PlayerPrefs.HasKey("fullScreen"))
        {
            // Stored as the text "true"; any other value means windowed.
            Screen.fullScreen = PlayerPrefs.GetString("fullScreen") == "true" ? true : false;
        }


        if (PlayerPrefs.HasKey("languageFlag")) {
            Debug.Log("Loading");

            SetLanguagePopupList(PlayerPrefs.GetString("languageFlag"));
            Load();
        } 
        else 
        {
            // Every saved preference is wiped here, though the volume and fullscreen values
            // already read above stay in effect for this session.
            PlayerPrefs.DeleteAll();
            Debug.Log("LanguageChoose");
            SetLanguagePopupList(Application.systemLanguage.ToString());
        }

        ChangeMusicAudioSources();
    }

    void Load()
    {
        Debug.Log(Time.timeScale);
        Debug.Log("LOADING");
        Application.LoadLevel("main");
    }

    void SetLanguagePopupList(string language)
    {
        // Maps English and native language names to the popup's item labels; for example "German"
        // from Application.systemLanguage and "Deutsch" both select "Deutsch". An unknown name
        // leaves the popup unchanged.
        switch (language)
        {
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
                languagePopupList.value = "French";
                break;
            case "Français":
                languagePopupList.value = "French";
                break;
            case "Spanish":
                languagePopupList.value = "Spanish";
                break;
            case "Español":
                languagePopupList.value = "Spanish";
                break;
            case "Dutch":
                languagePopupList.value = "Dutch";
                break;
            case "Nederlands":
                languagePopupList.value = "Dutch";
                break;
            case "Japanese":
                languagePopupList.value = "Japanese";
                break;
            case "日本語":
                languagePopupList.value = "Japanese";
                break;
            case "Korean":
                languagePopupList.value = "Korean";
                break;
            case "한국어":
                languagePopupList.value = "Korean";
                break;
            case "Chinese":
                languagePopupList.value = "Chinese";
                break;
            case "中国（简体中文）":
                languagePopupList.value = "Chinese";
                break;
        }
    }

    public float CalcMusicAudio()
    {
        // Example: overall 0.8 and music 0.5 give 0.4; effectsVolume plays no part.
        return 1 * overallVolume * musicVolume;
    }

    public void ChangeMusicAudioSources()
    {
        foreach (AudioSource audioSource in musicAudioSources)
        {
            audioSource.volume = CalcMusicAudio();
        }
        // The level's song source is updated only when a LevelSpecificInstances exists in the
        // loaded scene.
        if (SingletonComponent<LevelSpecificInstances>.instance != null)
        {
            SingletonComponent<LevelSpecificInstances>.instance.audioSource.volume = CalcMusicAudio();
        }
    }

    public void ChangeLanguage()
    {
        ChangeLanguage(languagePopupList.value);
    }

    public void ChangeLanguage(string language)
    {
        SingletonComponent<Loka>.instance.ChangeLanguage(language);
        SingletonComponent<Loka>.instance.TranslateAll();
    }

}
