/// <summary>
/// One localisation entry: the key and its text in each language.
/// </summary>
[System.Serializable]
public class LokaObject
{
    public string Key;
    public string English = string.Empty;
    public string German = string.Empty;
    public string French = string.Empty;
    public string Spanish = string.Empty;
    public string Dutch = string.Empty;
    public string Japanese = string.Empty;
    public string Korean = string.Empty;
    public string Chinese = string.Empty;
}
