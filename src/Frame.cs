/*
 * Sets up a rack of pipes from a user-configured frame and fires them by channel. Init resolves
 * the frame's configuration and settings and links or creates the level's placed-object record. It
 * then copies each pipe's cone ID, shell ID and trigger channel onto the pipes. TriggerChannel
 * later queues the matching pipes with the trigger mechanic, and a context-menu sort orders the
 * pipe array by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Frame : MonoCached {
	public int userConfiguredFrameID;
	private UserConfiguredFrame userConfiguredFrame;
	private Set_Frame set_Frame;
	public Pipe[] pipes;
	public int placedObjectID;
	public PlacedObject placedObject;
	public GameObject goSelectionMarker;

	public void Init(int _userConfiguredFrameID, int _placedObjectID = -1,bool previewFrame = false){
		if(SingletonComponent<Settings>.instance.selectionPrefab != null){
			goSelectionMarker = Object.Instantiate(SingletonComponent<Settings>.instance.selectionPrefab) as GameObject;
		}
		else{
			Debug.Log("Error: Selection Prefab is empty in settings");
		}
		
		userConfiguredFrameID = _userConfiguredFrameID;
		userConfiguredFrame = UserConfigured.instance.GetFrame(userConfiguredFrameID);
		set_Frame = SingletonComponent<Settings>.instance.GetFrame(userConfiguredFrame.frameID);
		// An ID means the frame is being restored, so the stored record's instance is moved to the
		// saved position and rotation. Without one, a non-preview frame registers itself as a new
		// record with the active placement area, and a preview frame gets no record.
		if(_placedObjectID != -1){
			placedObjectID = _placedObjectID;
			placedObject = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetPlacedObject(placedObjectID);
			placedObject.instance.cachedTransform.position = placedObject.position;
			placedObject.instance.cachedTransform.rotation = Quaternion.Euler(placedObject.rotationEular);
		}
		else if(!previewFrame){
			placedObjectID = SingletonComponent<Level>.instance.userConfiguratedLevelref.AddPlacedObject(this);
			placedObject = SingletonComponent<Level>.instance.userConfiguratedLevelref.GetPlacedObject(placedObjectID);
			if(CameraMovement.instance != null){
				placedObject.placementArea = CameraMovement.instance.activePlacementArea;
			}
		}
		SetPipes();
	}
	
	/// <summary>
	/// Copies the frame's current transform back into its record; this needs the placedObject that
	/// Init sets, which a preview frame does not get.
	/// </summary>
	public void UpdateTransformInPlacedObject(){
		placedObject.rotationEular = cachedTransform.rotation.eulerAngles;
		placedObject.position = cachedTransform.position;
		
	}
	
	private void SetPipes(){
		for(int i = 0; i < set_Frame.pipeCount; i++){
			if(pipes.Length <= i){
				Debug.Log("Frame is not configured Correctly!!! PIPECOUNT!!!!!");
			}
			else{
				pipes[i].fired = false;
				
				// Configured ID arrays shorter than the pipe count leave the remaining pipes
				// empty, marked with -1.
				if(userConfiguredFrame.populatedPipeUserConfiguredConeID.Length > i){
					pipes[i].userConfiguredConeID = userConfiguredFrame.populatedPipeUserConfiguredConeID[i];
				}
				else{
					pipes[i].userConfiguredConeID = -1;
				}
				if(userConfiguredFrame.populatedPipeUserConfiguredShellID.Length > i){
					pipes[i].userConfiguredShellID = userConfiguredFrame.populatedPipeUserConfiguredShellID[i];
				}
				else{
					pipes[i].userConfiguredShellID = -1;
				}
				
				// Pipes on flame projector frames are reusable; all others are not.
				if(set_Frame.shellType == Set_EffectType.flameprojector || set_Frame.shellType == Set_EffectType.flameprojectorHeight){
					pipes[i].reusable = true;
				}
				else{
					pipes[i].reusable = false;
				}
				pipes[i].triggerChannel = userConfiguredFrame.triggerChannel[i];
			}
		}
	}
	
	public void ResetPipes(){
		for(int i = 0; i < set_Frame.pipeCount; i++){
			pipes[i].fired = false;
		}
	}

	public void TriggerChannel(int _trigger, float _startTime = 0, float _duration = 10){
		Set_Fuze fuze = SingletonComponent<Settings>.instance.GetFuze(userConfiguredFrame.fuzeIDOverride);			
		float delay = 0.0f;
		for(int i = 0; i <pipes.Length;i++){
			// Matching pipes are staggered by the fuze speed in array order. With a speed of 0.2,
			// three pipes on the channel fire at now, now + 0.2 and now + 0.4, each plus
			// _startTime.
			if (pipes[i].triggerChannel == _trigger){
				ShootQueueItem item = new ShootQueueItem();
				item.piperef = pipes[i];
				item.time = SingletonComponent<TimeSinceLevelStarted>.instance.time + delay + _startTime;
				item.lifetime = _duration;
				SingletonComponent<TriggerMechanic>.instance.AddItemToShootQueue(item);
				delay += fuze.speed;
			
			}
		}
	}
	//helper function to order the pipes in the inspector. not needed this way, because its sorted in 3ds.
	[ContextMenu("Sort")]
	private void SortIt(){
		List<Pipe> sortList = new List<Pipe>();
		sortList.AddRange(pipes);
		sortList.Sort(new namecomparer());
		pipes = sortList.ToArray();
	}
	private class namecomparer : IComparer<Pipe>
   {
       public int Compare (Pipe pipeA,Pipe pipeB)
       {
			// A name like "3_2_Pipe" gives x = 3 and y = 2 after "_Pipe" is stripped; both parts
			// must parse as floats.
			string s1 = pipeA.name.Replace("_Pipe",string.Empty);
			string s2 = pipeB.name.Replace("_Pipe",string.Empty);
			string[] split = s1.Split(new char[]{'_'});		
			Vector2 vec1 = new Vector2(float.Parse(split[0]),float.Parse(split[1]));
			split = s2.Split(new char[]{'_'});
			Vector2 vec2 = new Vector2(float.Parse(split[0]),float.Parse(split[1]));
			// Rows sort by y ascending, with even rows running x ascending and odd rows x
			// descending in a serpentine order; on row 1, "2_1" comes before "1_1".
			if (vec1.y < vec2.y){
	           return -1;
	       }
	       else if (vec1.y > vec2.y){
	           return 1;
	       }
	       else{
	       		if(vec1.y % 2 == 0){
				   if (vec1.x > vec2.x){
		           return 1;
		           }
		           else if (vec1.x < vec2.x){
		               return -1;
		           }
		           else{
		               return 0;
		           }
	       		}
	       		else{
	       			if (vec1.x > vec2.x){
		               return -1;
		           }
		           else if (vec1.x < vec2.x){
		               return 1;
		           }
		           else{
		               return 0;
		           }
	       		}
	       }
       }
	   
	   /// <summary>
	   /// Swaps the first two underscore-separated parts, so "3_2_Pipe" yields "2_3".
	   /// </summary>
	   private string switchXY(string name){
		   string s;
		   string r;
		   string[] split = name.Split(new char[]{'_'});	
		   s = split[0];
		   r = split[1];
		
		   return r +"_"+ s;
		}
   }
}
