using UnityEngine;

public class SetAnimationFrame : MonoBehaviour {

	public int frame;

	// Use this for initialization
	void Start () 
	{
		// Sets the default clip's time to that frame, in seconds by the clip's frame rate.
		animation[animation.clip.name].time = frame / animation.clip.frameRate;
	}
}
