using UnityEngine;

public class GUILoading : MonoBehaviour {
	
	Color m_color;
		
	Rect rect;
	Rect rect2;
	Rect rect3;
	
	Texture2D tex;
	Texture2D tex2;
	Texture2D tex3;
	
	Vector2 pivotPoint;
	
	public float fAngle;
	
	public GUILoading(){
	}
	
	private void Start(){
		tex								= Resources.Load("ui_nowload") as Texture2D;
		if(null != tex){
			float fHeight				= Screen.height * 0.08f;
			float fRatio				= fHeight / tex.height;
			rect.width					= fRatio * tex.width;
			rect.height					= fHeight;
			rect.x						= (Screen.width - rect.width)*0.5f;
			rect.y						= (Screen.height - rect.height)*0.5f;
		}
		
		tex2							= Resources.Load("bg") as Texture2D;
		if(null != tex2){
			rect2.width					= Screen.width;
			rect2.height				= Screen.height;
			rect2.x						= 0;
			rect2.y						= 0;
		}
		
		tex3							= Resources.Load("loadingSpinner") as Texture2D;
		if(null != tex3){
			float fHeight				= Screen.height * 0.12f;
			float fRatio				= fHeight / tex3.height;
			rect3.width					= fRatio * tex3.width;
			rect3.height				= fHeight;
			rect3.x						= (Screen.width - rect3.width)*0.5f;
			// The spinner is placed just below the caption, so it depends on rect already being
			// set; if the caption texture is missing, rect stays zero.
			rect3.y						= rect.y + rect.height * 1.5f;
			pivotPoint					= new Vector2(rect3.x + 0.5f * rect3.width, rect3.y + 0.5f * rect3.height);
		}
		
		m_color							= Color.white;
	}
	
	public void Update(){
		// 180 degrees per second: one full turn every 2 s.
		fAngle			= Mathf.Repeat(Time.time, 2f) * 180;
	}
	
	public void OnGUI(){
		GUI.depth			= 0;
		
		GUI.color			= m_color;
		if(null != tex2){
			GUI.DrawTexture(rect2, tex2);
		}
		
		GUI.color			= Color.white;
		if(null != tex){
			GUI.DrawTexture(rect, tex);
		}
		
		if(null != tex3){
			// RotateAroundPivot changes the GUI matrix for everything drawn after it in this call,
			// so the spinner must be drawn last.
			GUIUtility.RotateAroundPivot(fAngle, pivotPoint);
			GUI.DrawTexture(rect3, tex3);
		}
	}
}
