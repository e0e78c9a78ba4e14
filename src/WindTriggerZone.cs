using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//applies a wind effect on the shells inside the trigger zone
public class WindTriggerZone : MonoCached {
	public List<Shell> shots = new List<Shell>();
	public Vector3 windForceAndDircetion = Vector3.zero;

	// Use this for initialization
	void Start () {
		StartCoroutine(BlowInTheWind());
	}
	
	void OnTriggerEnter(Collider other){
		//add shells
		Shell shell = other.gameObject.GetComponent<Shell>();
		if(shell != null){
			shots.Add(shell);
		}
	}
	
	void OnTriggerExit(Collider other){
		//remove shells
		Shell shell = other.gameObject.GetComponent<Shell>();
		if(shell != null){
			shots.Remove(shell);
		}
		
	}

	/// <summary>
	/// Wind is applied once per rendered frame, so its strength depends on the frame rate.
	/// </summary>
	IEnumerator BlowInTheWind(){
		while(true){
			// Iterates backwards so RemoveAt does not skip entries; destroyed shells never send
			// OnTriggerExit and are pruned here.
			for(int i=shots.Count-1; i>= 0 ; i--){
			//iterate
			if(shots[i])
				shots[i].ApplyWindForce(windForceAndDircetion);
			else 
				shots.RemoveAt(i);

			}
			yield return null;
		}
	} 
		
}
