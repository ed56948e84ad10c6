/*
 * Draws a full-screen background, a centred caption and a rotating spinner below it, loaded from
 * Resources in Start; a texture that fails to load is skipped. Images are sized as fractions of
 * screen height with their aspect kept, and Update advances the spinner angle.
 */
using UnityEngine;

public class GUILoading : MonoBehaviour {
	
	Color m_color;
		
	Rect rectCaption;
	Rect rectBg;
	Rect rectSpinner;
	
	Texture2D texCaption;
	Texture2D texBg;
	Texture2D texSpinner;
	
	Vector2 pivotPoint;
	
	public float fAngle;
	
	public GUILoading(){
	}
	
	private void Start(){
		texCaption						= Resources.Load("ui_nowload") as Texture2D;
		if(null != texCaption){
			float fHeight				= Screen.height * 0.08f;
			// Example: a 400×100 caption on a 1080-high screen gets height 86.4, ratio 0.864,
			// width 345.6, then is centred both ways.
			float fRatio				= fHeight / texCaption.height;
			rectCaption.width			= fRatio * texCaption.width;
			rectCaption.height			= fHeight;
			rectCaption.x				= (Screen.width - rectCaption.width)*0.5f;
			rectCaption.y				= (Screen.height - rectCaption.height)*0.5f;
		}
		
		texBg							= Resources.Load("bg") as Texture2D;
		if(null != texBg){
			rectBg.width				= Screen.width;
			rectBg.height				= Screen.height;
			rectBg.x					= 0;
			rectBg.y					= 0;
		}
		
		texSpinner						= Resources.Load("loadingSpinner") as Texture2D;
		if(null != texSpinner){
			float fHeight				= Screen.height * 0.12f;
			float fRatio				= fHeight / texSpinner.height;
			rectSpinner.width			= fRatio * texSpinner.width;
			rectSpinner.height			= fHeight;
			rectSpinner.x				= (Screen.width - rectSpinner.width)*0.5f;
			// The spinner is placed just below the caption, so it depends on rectCaption already
			// being set; if the caption texture is missing, rectCaption stays zero.
			rectSpinner.y				= rectCaption.y + rectCaption.height * 1.5f;
			pivotPoint					= new Vector2(rectSpinner.x + 0.5f * rectSpinner.width, rectSpinner.y + 0.5f * rectSpinner.height);
		}
		
		m_color							= Color.white;
	}
	
	public void Update(){
		// Repeat(t, 2) runs 0 to 2, so the angle sweeps 0 to 360 degrees once every two seconds.
		fAngle			= Mathf.Repeat(Time.time, 2f) * 180;
	}
	
	public void OnGUI(){
		GUI.depth			= 0;
		
		GUI.color			= m_color;
		if(null != texBg){
			GUI.DrawTexture(rectBg, texBg);
		}
		
		GUI.color			= Color.white;
		if(null != texCaption){
			GUI.DrawTexture(rectCaption, texCaption);
		}
		
		// Drawn last because RotateAroundPivot rotates the GUI matrix, which would also turn
		// anything drawn after it.
		if(null != texSpinner){
			GUIUtility.RotateAroundPivot(fAngle, pivotPoint);
			GUI.DrawTexture(rectSpinner, texSpinner);
		}
	}
}
