/*
 * Shows a Windows Forms file picker filtered to MP3 files and returns the selected path.
 */
using UnityEngine;

using System.Windows.Forms;

public class OpenFileDialog : SingletonComponent<OpenFileDialog>
{
    public string OpenDialog()
    {
        return Open();
    }

    private string Open()
    {
        System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();

        dialog.InitialDirectory = UnityEngine.Application.dataPath;
        dialog.Filter = "MP3 audio (*.mp3) | *.mp3";
        dialog.FilterIndex = 2;
        dialog.RestoreDirectory = false;
        dialog.Title = "Select Music";
        // ShowDialog blocks until the dialog closes. Its result is not checked, so whatever
        // FileName holds after a cancel is returned.
        dialog.ShowDialog();
        Debug.Log(dialog.FileName);
        return dialog.FileName;
    }
}
