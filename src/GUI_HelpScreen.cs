/*
 * Builds the help page for the screen that was shown last. Init records a tracking event and
 * starts the PopulateScreen coroutine. The coroutine removes earlier rows through Clear. It then
 * turns each Settings help entry whose screenName matches pelsara_PanelManager.lastShownScreen
 * into a row under contentTable, choosing a headline, picture or text-only prefab. Afterwards it
 * lays out the table and resets the scroll view. The instances list holds every row the coroutine
 * creates, so the next Clear can destroy them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_HelpScreen : MonoBehaviour
{
	public GameObject prefabTutorialLine;
	public GameObject prefabTutorialLineOnlyText;
	public GameObject prefabTutorialHeadLine;
	public UIScrollView dragpanel;
	public UITable contentTable;
	public int height = 100;
	public UIScrollBar scrollbar;
	
	public GameObject prefabFiller;
	
	/// <summary>
	/// Holds only the rows made by PopulateScreen, and Clear destroys exactly these. Other children
	/// of contentTable stay in place.
	/// </summary>
	private List<GameObject> instances = new List<GameObject> ();
	
	public void Init ()
	{
		
		Singleton<TrackingManager>.Instance.TrackEvent ("Enter Help", true);
		
		
		StartCoroutine (PopulateScreen ());
	}
	
	IEnumerator PopulateScreen ()
	{
		Clear ();
		dragpanel.ResetPosition ();
		
		// Destroy takes effect at the end of the frame, so waiting one frame lets the old rows go
		// before the view is reset again and new rows are added.
		yield return null;
		dragpanel.ResetPosition ();
		
		int lenght = SingletonComponent<Settings>.instance.helpScreenEntries.Length;
		for (int i = 0; i < lenght; i++) {
		
			if (SingletonComponent<Settings>.instance.helpScreenEntries [i].screenName == pelsara_PanelManager.instance.lastShownScreen) {
				GameObject instance;
				// A headline entry uses only its description. Other entries use the picture prefab
				// when they have a texture, and the text-only prefab when they do not.
				if (SingletonComponent<Settings>.instance.helpScreenEntries [i].isHeadLine) {
					instance = NGUITools.AddChild (contentTable.gameObject, prefabTutorialHeadLine);
					instance.GetComponentInChildren<UILabel> ().text = SingletonComponent<Loka>.instance.Translate (SingletonComponent<Settings>.instance.helpScreenEntries [i].description);			
		
				} else {
		
					if (SingletonComponent<Settings>.instance.helpScreenEntries [i].texture != null) {
						instance = NGUITools.AddChild (contentTable.gameObject, prefabTutorialLine);
		
						// An empty description is not sent to Translate, and the row's label is
						// cleared instead.
						if (SingletonComponent<Settings>.instance.helpScreenEntries [i].description != string.Empty) {
							instance.GetComponentInChildren<UILabel> ().text = SingletonComponent<Loka>.instance.Translate (SingletonComponent<Settings>.instance.helpScreenEntries [i].description);
						} else {
							instance.GetComponentInChildren<UILabel> ().text = string.Empty;
						}
		
						instance.GetComponentInChildren<UITexture> ().mainTexture = SingletonComponent<Settings>.instance.helpScreenEntries [i].texture;
		
						// An optional extra prefab is added as a child of the row and placed at
						// the entry's localPosPrefab.
						if (SingletonComponent<Settings>.instance.helpScreenEntries [i].prefab != null) {
							GameObject prefabInstance = NGUITools.AddChild (instance, SingletonComponent<Settings>.instance.helpScreenEntries [i].prefab);
							prefabInstance.transform.localPosition = SingletonComponent<Settings>.instance.helpScreenEntries [i].localPosPrefab;
						}
					} else {
		
						instance = NGUITools.AddChild (contentTable.gameObject, prefabTutorialLineOnlyText);
		
						if (SingletonComponent<Settings>.instance.helpScreenEntries [i].description != string.Empty) {
							instance.GetComponentInChildren<UILabel> ().text = SingletonComponent<Loka>.instance.Translate (SingletonComponent<Settings>.instance.helpScreenEntries [i].description);
						} else {
							instance.GetComponentInChildren<UILabel> ().text = string.Empty;
						}
					}
				}
				// The name is the sort number padded to three digits, e.g. 7 becomes "007" and 42
				// becomes "042", so sorting by name matches numeric order up to 999.
				instance.name = string.Format ("{0:000}", SingletonComponent<Settings>.instance.helpScreenEntries [i].sortNumber);
		
				instances.Add (instance);
			}
		}
		 
		
		// Waits one more frame so the new rows exist before the table lays them out and the scroll
		// view measures its bounds.
		yield return null;
		contentTable.Reposition ();
		 
		 
		dragpanel.RestrictWithinBounds (true);
		 
		dragpanel.ResetPosition ();
		 
		// After the reset, a zero clip offset makes the panel start from its origin.
		dragpanel.GetComponent<UIPanel> ().clipOffset = Vector2.zero;
		 
		 
	}
	
	public void Clear ()
	{
		int lenght = instances.Count;
		for (int i = 0; i < lenght; i++) {
			Destroy (instances [i]);
		}
		instances.Clear ();
	}
}
