/*
 * Loads two backgrounds and four dog frames from Resources in Start, then picks each frame from
 * the running time: backgrounds alternate about every two seconds and the dog cycles its four
 * frames every 0.3 seconds.
 */
using UnityEngine;

public class GUIGameLoading : MonoBehaviour {
	
	Rect rectBg;
	
	Rect rectDog;
	
	Texture2D[] bg;
	Texture2D[] tex;
	
	int iBgIndex;
	int iDogIndex;
	
	public GUIGameLoading(){
	}
	
	private void Start(){
		bg			= new Texture2D[2];
		
		bg[0]		= Resources.Load("bg_loading01") as Texture2D;
		rectBg		= new Rect(0, 0, Screen.width, Screen.height);
		
		bg[1]		= Resources.Load("bg_loading02") as Texture2D;
		
		
		tex			= new Texture2D[4];
		
		tex[0]					= Resources.Load("dog01") as Texture2D;
		tex[1]					= Resources.Load("dog02") as Texture2D;
		tex[2]					= Resources.Load("dog03") as Texture2D;
		tex[3]					= Resources.Load("dog04") as Texture2D;
		
		rectDog					= new Rect(0, Screen.height*0.73f, tex[0].width, Screen.height*0.23f);
		rectDog.width			*= rectDog.height / tex[0].height;
		rectDog.x				= (Screen.width - rectDog.width)*0.5f;
	}
	
	public void Update(){
		iBgIndex				= Mathf.RoundToInt(Mathf.Repeat(Time.time, 4f)*0.25f);
		// Repeat stays under 0.3, times 13.33 under 3.999, so the floor is 0 to 3, a new frame
		// every 0.075 s.
		iDogIndex				= (int)Mathf.Floor(Mathf.Repeat(Time.time, 0.3f)*13.33f);
	}
	
	public void OnGUI(){
		GUI.depth			= 0;
		if(null != bg[iBgIndex]){
			GUI.DrawTexture(rectBg, bg[iBgIndex]);
		}
		if(null != tex[iDogIndex]){
			GUI.DrawTexture(rectDog, tex[iDogIndex]);
		}
	}
}
