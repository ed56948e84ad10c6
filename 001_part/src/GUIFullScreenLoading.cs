/*
 * Covers the screen with tex and animates a "loading" label in the bottom-right corner, adding one
 * dot per second and wrapping back to none after four.
 */
using UnityEngine;

public class GUIFullScreenLoading : MonoBehaviour {
	
	float fEndTime;
	int iIndex;
	
	public Texture2D tex;
	
	Rect bgRect;
	Rect rect;
	string[] arszText = new string[5]{"loading", "loading.", "loading..", "loading...", "loading...."};
	
	public GUIFullScreenLoading(){
	}
	
	private void Start(){
		bgRect			= new Rect(0, 0, Screen.width, Screen.height);
		rect			= new Rect(Screen.width*0.9f, Screen.height*0.92f, Screen.width*0.1f, Screen.height*0.08f);
		fEndTime		= Time.time;
	}
	
	public void Update(){
		if(Time.time > fEndTime){
			// Stepping from the old end time rather than the current time keeps the cadence
			// steady.
			fEndTime		+= 1.0f;
			iIndex++;
			// After the fifth string the cycle restarts at index 0, so OnGUI's array access stays
			// in range.
			if(iIndex >= arszText.Length){
				iIndex		= 0;
			}
		}
	}
	
	public void OnGUI(){
		GUI.depth			= 0;
		GUI.DrawTexture(bgRect, tex);
		GUI.Label(rect, arszText[iIndex]);
	}
}
