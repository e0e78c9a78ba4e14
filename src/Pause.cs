using UnityEngine;

public class Pause : MonoBehaviour
{

    public UIButtonMessageSS message;	
// Update is called once per frame
	void Update () 
	{
        // Requires a "Pause" button set up in the Input Manager.
        if(Input.GetButtonDown("Pause"))
        {
            Debug.Log("PAUSE");
            if (message)
                message.Send();

        }
	}
}
