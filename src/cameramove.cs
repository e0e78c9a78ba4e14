using UnityEngine;

public class cameramove : MonoBehaviour
{
	public Camera cam;
	public float zpos=1.0f;
	
	void Start ()
	{
		
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// zpos is the distance in front of the camera of the plane sampled.
		Vector3 pos = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,zpos));
		Debug.Log (pos);
	}
}
