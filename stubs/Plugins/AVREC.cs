// Stand-in for the video-capture plug-in AVREC: no video is made here; it only keeps whether it
// records and the path it was given.
using UnityEngine;

public class AVREC : MonoBehaviour
{
    public bool recording;
    public string path;

    public void StartREC(string path, bool withAudio, int frameRate, bool showPreview)
    {
        this.path = path;
        recording = true;
    }

    public void StopREC()
    {
        recording = false;
    }
}
