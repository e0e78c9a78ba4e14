/*
 * Main menu behaviour: hides iosLowMessage whenever enabled, quits the application, and calls
 * SetRoot on droproot.
 */
using UnityEngine;

public class GUI_MainMenu : MonoBehaviour {

    public UIDragDropRoot droproot;

    public GameObject iosLowMessage;

    void OnEnable() {
		iosLowMessage.SetActive(false);
	}

    void QuitGame() {
        Application.Quit();
    }

    void SetDropRoot() {
        droproot.SetRoot();
    }
}
