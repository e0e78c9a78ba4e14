// Stand-in for the Everyplay video-sharing service: no sharing happens here; SetMetadata and
// ShowSharingModal do nothing.
public class Everyplay
{
    public static readonly Everyplay SharedInstance = new Everyplay();

    public void SetMetadata(string key, object value)
    {
    }

    public static void ShowSharingModal()
    {
    }
}
