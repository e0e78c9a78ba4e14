/*
 * Holds the active UI language and turns text keys into strings from the lokaData table. Start
 * picks the language, first from the value saved under "languageFlag" and otherwise from the
 * operating system language, then pushes translations into every LokaLabel. ChangeLanguage only
 * sets and saves the language, so labels keep their old text until TranslateAll runs again.
 * Translate and GetTimeFormat both read activeLanguage.
 */
using UnityEngine;

public class Loka : SingletonComponent<Loka>
{
    /// <summary>
    /// Each name except Key is matched against Application.systemLanguage names and is the string
    /// saved to PlayerPrefs. Key makes Translate return the entry's own key column.
    /// </summary>
    public enum Language {
        Key,
        English,
        German,
        French,
        Spanish,
        Dutch,
        Japanese,
        Korean,
        Chinese
    }

    public Language activeLanguage = Language.English;

    public LokaData lokaData;

    // Use this for initialization
    void Start()
    {
        // A saved choice wins over the system language. It is stored as the enum name by
        // ChangeLanguage, so Enum.Parse can read it back.
        if (PlayerPrefs.HasKey("languageFlag"))
        {
            activeLanguage = (Language)System.Enum.Parse(typeof(Language), PlayerPrefs.GetString("languageFlag"));
        }
        else
        {
            // Only system languages whose names equal a member name are used, for example
            // SystemLanguage.German becomes "German". Any other system language keeps the value
            // set in the inspector.
            string systemLanguage = Application.systemLanguage.ToString();
            if (System.Enum.IsDefined(typeof(Language), systemLanguage))
            {
                activeLanguage = (Language)System.Enum.Parse(typeof(Language), systemLanguage);
            }
        }


        Debug.Log(PlayerPrefs.GetString("languageFlag"));
        TranslateAll();
    }

    [ContextMenu("TranslateAll")]
    public void TranslateAll()
    {

        // FindObjectsOfTypeAll also returns inactive objects, so labels on hidden UI panels are
        // translated too.
        LokaLabel[] ls = (LokaLabel[])Resources.FindObjectsOfTypeAll(typeof(LokaLabel));

        foreach (LokaLabel l in ls)
        {
            l.TranslateLabel();
        }
    }

    public void ChangeLanguage(string language)
    {

        // Accepts either the English name or the native name shown in a language menu. Any string
        // that matches no case falls back to English.
        switch (language)
        {
            case ("Deutsch"):
                activeLanguage = Language.German;
                break;
            case ("German"):
                activeLanguage = Language.German;
                break;
            case ("English"):
                activeLanguage = Language.English;
                break;
            case ("French"):
                activeLanguage = Language.French;
                break;
            case ("Français"):
                activeLanguage = Language.French;
                break;
            case ("Spanish"):
                activeLanguage = Language.Spanish;
                break;
            case ("Español"):
                activeLanguage = Language.Spanish;
                break;
            case ("Dutch"):
                activeLanguage = Language.Dutch;
                break;
            case ("Nederlands"):
                activeLanguage = Language.Dutch;
                break;
            case ("Japanese"):
                activeLanguage = Language.Japanese;
                break;
            case ("日本語"):
                activeLanguage = Language.Japanese;
                break;
            case ("Korean"):
                activeLanguage = Language.Korean;
                break;
            case ("한국어"):
                activeLanguage = Language.Korean;
                break;
            case ("Chinese"):
                activeLanguage = Language.Chinese;
                break;
            case ("中国（简体中文）"):
                activeLanguage = Language.Chinese;
                break;
            default:
                activeLanguage = Language.English;
                break;
        }

        //Save the data
        PlayerPrefs.SetString("languageFlag", activeLanguage.ToString());
        PlayerPrefs.Save();

        Debug.Log(PlayerPrefs.GetString("languageFlag"));
    }



    [ContextMenu("DebugLog all label keys")]
    public void DebugAllLabels()
    {
        LokaLabel[] ls = (LokaLabel[])Resources.FindObjectsOfTypeAll(typeof(LokaLabel));
        Debug.Log(ls.Length);
        string keyStr = string.Empty;
        string labelStr = string.Empty;
        foreach (LokaLabel lkl in ls)
        {
            // Only labels whose game objects have no hide flags are listed. Keys and texts go into
            // two logs in the same order, so line n of each belongs to the same label.
            if (lkl.label.gameObject.hideFlags == 0)
            {
                keyStr += lkl.key + "\n";
                labelStr += lkl.label.text + "\n";
            }
        }
        Debug.Log(keyStr);
        Debug.Log(labelStr);
    }

    public string GetTimeFormat()
    {
        string output = "MMM dd yyyy HH:mm";
        // The initial format is kept only for Language.Key, which reaches the default branch. For
        // example, French yields "dd/MM/yyyy HH:mm".
        switch (SingletonComponent<Loka>.instance.activeLanguage)
        {
            case Language.English: output = "MM dd yyyy HH:mm"; break;
            case Language.French: output = "dd/MM/yyyy HH:mm"; break;
            case Language.Spanish: output = "dd/MM/yyyy HH:mm"; break;
            case Language.German: output = "dd MM yyyy HH:mm"; break;
            case Language.Dutch: output = "dd MM yyyy HH:mm"; break;
            case Language.Japanese: output = "yyyy MM dd HH:mm"; break;
            case Language.Korean: output = "yyyy MM dd HH:mm"; break;
            case Language.Chinese: output = "yyyy MM dd HH:mm"; break;
            default: Debug.Log("Language not found"); break;
        }
        return output;
    }

    public string Translate(string key)
    {
        LokaObject ds = lokaData.FindByKey(key);
        // When no entry exists, the key itself comes back prefixed with "NOTFOUND!", so the gap
        // stays visible on screen.
        if (ds == null) { Debug.LogError("Language Key Not Found: " + key); return "NOTFOUND!" + key; }
        switch (activeLanguage)
        {
            // An empty translation shows the key instead. For example, with German active and an
            // empty German column, the call returns the key unchanged.
            case Language.English: if (ds.English == string.Empty) return key; return ds.English;
            case Language.German: if (ds.German == string.Empty) return key; return ds.German;
            case Language.French: if (ds.French == string.Empty) return key; return ds.French;
            case Language.Spanish: if (ds.Spanish == string.Empty) return key; return ds.Spanish;
            case Language.Dutch: if (ds.Dutch == string.Empty) return key; return ds.Dutch;
            case Language.Japanese: if (ds.Japanese == string.Empty) return key; return ds.Japanese;
            case Language.Korean: if (ds.Korean == string.Empty) return key; return ds.Korean;
            case Language.Chinese: if (ds.Chinese == string.Empty) return key; return ds.Chinese;
            case Language.Key: return ds.Key;
            default: Debug.Log("Language not found"); break;
        }
        return key;
    }
}
