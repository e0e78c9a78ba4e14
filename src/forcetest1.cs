/*
 * 0.1 s after Start, launches the rigidbody straight up at sqrt(2·9.81·height), about 39.6 m/s for
 * 80, the speed that just reaches that height; when the countdown set at launch expires, Update
 * stores the vertical velocity and height.
 */
using UnityEngine;

public class forcetest1 : MonoBehaviour {
	
	public float height = 80.0f;
	public float time = 3.0f;
	public float speed;
	float calctime;
	float downtime;
	public float heightaftertime;
	public float aftertimevelocity;
	public AnimationCurve curve;
	
	void Start () {
		Invoke ("test", 0.1f);
	}
	
	void test () {
		speed =  (height +4.905f*time*time) / (time);
		Debug.Log (speed);
		speed = Mathf.Sqrt(19.62f * height);
		Debug.Log (speed);
		
		downtime = time;
		rigidbody.velocity = Vector3.up * speed;
		rigidbody.useConeFriction= true;
		
	}
	
	void Update()
	{
		downtime -= Time.deltaTime;
		if (downtime < 0) {
			aftertimevelocity = rigidbody.velocity.y;
			heightaftertime = transform.position.y;
			downtime = 1e9f;
		}
	}
	
	
	
}
