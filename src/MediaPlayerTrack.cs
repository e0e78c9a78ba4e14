/// <summary>
/// One entry of the music list: a built-in track ("preconfigured") or a file path.
/// </summary>
public class MediaPlayerTrack
{
    public string assetURL;
    public string title;
    public string artist;
    public string album;
    public bool isExportable;
    public float duration;
}
