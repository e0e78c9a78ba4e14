using UnityEngine;

public class SetAnimationFrame : MonoBehaviour {

	public int frame;

	// Use this for initialization
	void Start () 
	{
		// Sets the default clip's time to the frame value, which is treated as seconds.
		animation[animation.clip.name].time = frame;
	}
}
