using UnityEngine;

/*
 * 
 * 
 *  On show is called _while_ the Panel is becoming visible.
 *  
 *  AfterShow is called _after_ the Panel has arrived on screen.
 *  On hide is called _while_ the Panel is hiding.
 *  
 *  After Hide is called _after_ the Panel has arrived offscreen.
 *  
 *  All of them will be called on a gameobject called TestOnReverse.
 *  You can set which gameobject should be called and which functions should be called on the panel itself.
 */

public class CallStuffDemo : MonoBehaviour {

	/// <summary>
	/// Only OnShow is public; the others are still reachable by name through message-based calls.
	/// </summary>
	public void OnShow(){
		Debug.Log("OnShow" + Time.realtimeSinceStartup);
	}
	
	void OnHide(){
		Debug.Log("OnHide" + Time.realtimeSinceStartup);
	}
	
	void AfterHide(){
		Debug.Log("AfterHide" + Time.realtimeSinceStartup);
	}

	void AfterShow(){
		Debug.Log("AfterShow" + Time.realtimeSinceStartup);	
	}

}
