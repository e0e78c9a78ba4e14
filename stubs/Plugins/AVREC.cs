// Stand-in for the video-capture plug-in AVREC: no video is made here; it only keeps whether it records.
using UnityEngine;

public class AVREC : MonoBehaviour
{
    public bool recording;

    public void StartREC(string path, bool withAudio, int frameRate, bool showPreview)
    {
        recording = true;
    }

    public void StopREC()
    {
        recording = false;
    }
}
