/*
 * Shows a plain "connecting..." box centred on the screen, its rect fixed once in Start at 35%
 * offsets and 30% size.
 */
using UnityEngine;

public class GUIConnecting : MonoBehaviour {
	
	Rect rect;
	
	string szText;
	
	public GUIConnecting(){
	}
	
	private void Start(){
		rect			= new Rect(Screen.width*0.35f, Screen.height*0.35f, Screen.width*0.3f, Screen.height*0.3f);
		szText			= "connecting...";
	}
	
	public void OnGUI(){
		GUI.depth		= 0;
		GUI.Box(rect, szText);
	}
}
