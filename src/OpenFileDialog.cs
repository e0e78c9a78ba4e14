using UnityEngine;

using System.Windows.Forms;

/// <summary>
/// Relies on Windows Forms, so it only works where that library is available.
/// </summary>
public class OpenFileDialog : SingletonComponent<OpenFileDialog>
{
    public string OpenDialog()
    {
        return Open();
    }

    private string Open()
    {
        System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

        openFileDialog1.InitialDirectory = UnityEngine.Application.dataPath;
        // Only one filter exists, so FilterIndex 2 has no second entry to select.
        openFileDialog1.Filter = "MP3 audio (*.mp3) | *.mp3";
        openFileDialog1.FilterIndex = 2;
        openFileDialog1.RestoreDirectory = false;
        openFileDialog1.Title = "Select Music";
        openFileDialog1.ShowDialog();
        Debug.Log(openFileDialog1.FileName);
        // Returns an empty string when the dialog is cancelled.
        return openFileDialog1.FileName;
    }
}
