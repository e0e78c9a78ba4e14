/*
 * Moves the object along a hand-built height curve rather than by physics: y rises from 0 to
 * height over time seconds, then returns to 0 over the free-fall time for that height. Update
 * writes the curve value into y each frame and stores the height reached once time seconds have
 * passed.
 */
using UnityEngine;

public class forcetest : MonoBehaviour {

	public float height = 80.0f;
	public float time = 3.0f;
	public float speed;
	float calctime;
	float downtime;
	public float heightaftertime;
	public float aftertimevelocity;
	public AnimationCurve curve;



	void Start () {

		//height = v*t - 4.905 t^2
		//v = height + 4.905 t^2 / t

		curve = new AnimationCurve ();
		curve.AddKey(0,0);
		curve.AddKey (time, height);
		// This is the free-fall time from h = g t²/2: for height 80, dy ≈ 4.04 s, so the last key
		// sits near 7.04 s.
		float dy = Mathf.Sqrt (height*2.0f/9.81f);
		curve.AddKey(time+dy, 0);
		curve.SmoothTangents (1, 0.0f);
		


		calctime = 0.0f;
		downtime = time;

	}
	
	void test () {
		speed =  (height +4.905f*time*time) / (time);
		Debug.Log (speed);
		speed = Mathf.Sqrt(19.62f * height);
		Debug.Log (speed);

		speed =  (height +4.905f*time*time) / (time) + Mathf.Sqrt(19.62f * height);
		speed *= 0.5f;
		downtime = time;
		rigidbody.velocity = Vector3.up * speed;
		rigidbody.useConeFriction= true;
	
	}

	void Update()
	{
		calctime += Time.deltaTime;
		//force it
		Vector3 pos = transform.position;
		pos.y = curve.Evaluate(calctime);
		transform.position = pos;


		downtime -= Time.deltaTime;
		if (downtime < 0) {
			heightaftertime = transform.position.y;
			downtime = 1e9f;
		}
	}



}
