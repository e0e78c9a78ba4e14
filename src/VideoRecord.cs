/*
 * Wraps the AVREC singleton with guards so repeated start or stop calls do nothing, naming the MP4
 * after the configured level; recordingDone turns true only once a recording is stopped.
 */
using UnityEngine;

public class VideoRecord : SingletonComponent<VideoRecord> {

	public bool recording = false;
	public bool recordingDone = false;
	
	[ContextMenu("Start REc")]
	public void StartRecord(){
		if(!recording){
		Debug.Log("StartRec " + Time.time);

			SingletonComponent<AVREC>.instance.StartREC("Movies/"+SingletonComponent<Level>.instance.userConfiguratedLevelref.name+".mp4",true,23,false);
			recording = true;
			recordingDone  = false;
		}
	
	}	
	
	[ContextMenu("Stop REc")]
	public void StopRecording(){
		if(recording){
		Debug.Log("StopRec " + Time.time);
		SingletonComponent<AVREC>.instance.StopREC();
			recording = false;
			recordingDone  = true;
		}
	}

	public void Share(){
		if(recordingDone){
		}
	}
}
