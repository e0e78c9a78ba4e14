// Stand-in for the Everyplay video-sharing service: no sharing happens here; it keeps the metadata
// it is given and does nothing on ShowSharingModal.
using System.Collections.Generic;

public class Everyplay
{
    public static readonly Everyplay SharedInstance = new Everyplay();
    public readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

    public void SetMetadata(string key, object value)
    {
        metadata[key] = value;
    }

    public static void ShowSharingModal()
    {
    }
}
