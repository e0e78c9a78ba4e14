using UnityEngine;

public class ResetScrollviewTester : MonoBehaviour
{
	public UIScrollView scroll;
	public bool test=false;

	void Start ()
	{
	

	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(test)
		{
			// Cleared first, so ticking test in the Inspector resets the list only once.
			test=false;
			scroll.ResetPosition();
		}
	}
}
