/*
 * Holds one GUI element's layout and look, either given directly or parsed from a
 * whitespace-separated text line, and writes itself back as a tab-separated line in the same field
 * order. Fields are read by position: name, four integers for oriRect, then optional text index,
 * anchor, style, image, font ratio, two flags and two RGBA colours, each missing trailing field
 * taking a default. Parsing ends by converting the screen-relative oriRect to a pixel rect for the
 * screen size at that moment.
 */
using UnityEngine;

public class GUIData{
	public string szName;
	public eGUIUtilityType eUtilityType;
	public int iTextIndex;
	public Rect oriRect;
	public Rect rect;
	public string szImage;
	public string szStyle;
	public TextAnchor eTextAnchor;
	public float fFontRatio;
	public bool m_bIsScreenSpaceX;
	public bool m_bIsScreenSpaceWidth;
	public Color color;
	public Color textColor;
	
	/// <summary>
	/// Here rect is in pixels and oriRect stays zero.
	/// </summary>
	public GUIData(string szNameTmp, Rect rectTmp){
		szName				= szNameTmp;
		rect				= rectTmp;
		eUtilityType		= eGUIUtilityType.LABEL;
		iTextIndex			= -1;
		szImage				= string.Empty;
		szStyle				= string.Empty;
		eTextAnchor			= TextAnchor.MiddleCenter;
		fFontRatio			= 1;
		color				= Color.white;
		textColor			= Color.white;
	}
	
	public GUIData(string szLine){
		// An empty separator array splits on whitespace; removing carriage returns avoids a
		// trailing empty token, but runs of separators still yield empty tokens, hence the later
		// length checks.
		string[] arRawText	= szLine.Replace("\r", string.Empty).Split(new char[0]);
		int[] arIntValue	= new int[4];
		
		///////////// name, oriRect ////////////////////////
		if(5 <= arRawText.Length){
			szName			= arRawText[0];
			if(!int.TryParse(arRawText[1], out arIntValue[0])){
				arIntValue[0]	= 0;
			}
			if(!int.TryParse(arRawText[2], out arIntValue[1])){
				arIntValue[1]	= 0;
			}
			if(!int.TryParse(arRawText[3], out arIntValue[2])){
				arIntValue[2]		= 0;
			}
			if(!int.TryParse(arRawText[4], out arIntValue[3])){
				arIntValue[3]		= 0;
			}
			// Values are thousandths: 100 200 300 50 gives oriRect (0.1, 0.2, 0.3, 0.05); a
			// non-numeric value becomes 0.
			oriRect				= new Rect(arIntValue[0] * 0.001f, arIntValue[1] * 0.001f, arIntValue[2] * 0.001f, arIntValue[3] * 0.001f);
		} else {
			rect							= oriRect				= new Rect(0, 0, 0, 0);
		}
		
		///////////// iTextIndex ////////////////////////
		if(6 <= arRawText.Length && null != arRawText[5] && 0 < arRawText[5].Length){
			// A present but non-numeric token leaves iTextIndex at its field default 0, not -1.
			if(int.TryParse(arRawText[5], out arIntValue[0])){
				iTextIndex				= arIntValue[0];
			}
		} else {
			iTextIndex						= -1;
		}
		
		///////////// eTextAnchor ////////////////////////
		if(7 <= arRawText.Length && null != arRawText[6] && 0 < arRawText[6].Length){
			eTextAnchor					= GUIManager.parseTextAnchor(arRawText[6]);
		} else {
			eTextAnchor					= TextAnchor.MiddleCenter;
		}
		
		///////////// szStyle ////////////////////////
		if(8 <= arRawText.Length && null != arRawText[7] && 0 < arRawText[7].Length){
			szStyle							= arRawText[7];
		} else {
			szStyle							= string.Empty;
		}
		
		///////////// szImage ////////////////////////
		if(9 <= arRawText.Length && null != arRawText[8] && 0 < arRawText[8].Length){
			szImage							= arRawText[8];
		} else {
			szImage							= string.Empty;
		}
		
		///////////// fFontRatio ////////////////////////
		if(10 <= arRawText.Length && null != arRawText[9] && 0 < arRawText[9].Length
			&& int.TryParse(arRawText[9], out arIntValue[0])){
			// Stored in tenths: 12 gives 1.2.
			fFontRatio							= arIntValue[0] * 0.1f;
		} else {
			fFontRatio							= 1;
		}
		
		///////////// m_bIsScreenSpaceX ////////////////////////
		if(11 <= arRawText.Length && null != arRawText[10] && 0 < arRawText[10].Length){
			// Only the exact text True sets the flag, matching what bool.ToString writes in
			// ToExportString.
			if("True" == arRawText[10]){
				m_bIsScreenSpaceX		= true;
			} else {
				m_bIsScreenSpaceX		= false;
			}
		}
		
		///////////// m_bIsScreenSpaceWidth ////////////////////////
		if(12 <= arRawText.Length && null != arRawText[11] && 0 < arRawText[11].Length){
			if("True" == arRawText[11]){
				m_bIsScreenSpaceWidth	= true;
			} else {
				m_bIsScreenSpaceWidth	= false;
			}
		}
		
		///////////// color ////////////////////////
		if(16 <= arRawText.Length){
			szName			= arRawText[0];
			if(!float.TryParse(arRawText[12], out color.r)){
				color.r		= 1.0f;
			}
			if(!float.TryParse(arRawText[13], out color.g)){
				color.g		= 1.0f;
			}
			if(!float.TryParse(arRawText[14], out color.b)){
				color.b		= 1.0f;
			}
			if(!float.TryParse(arRawText[15], out color.a)){
				color.a		= 1.0f;
			}
		} else {
			color			= Color.white;
		}
		
		///////////// textColor ////////////////////////
		if(20 <= arRawText.Length){
			szName			= arRawText[0];
			if(!float.TryParse(arRawText[16], out textColor.r)){
				textColor.r		= 1.0f;
			}
			if(!float.TryParse(arRawText[17], out textColor.g)){
				textColor.g		= 1.0f;
			}
			if(!float.TryParse(arRawText[18], out textColor.b)){
				textColor.b		= 1.0f;
			}
			if(!float.TryParse(arRawText[19], out textColor.a)){
				textColor.a		= 1.0f;
			}
		} else {
			textColor			= Color.white;
		}
		
		// Example on 1920x1080 with oriRect (0.1, 0.2, 0.3, 0.05) and both flags false: width =
		// 1080 × 0.3 = 324, x = 0.5 × (1920 − 1080) + 1080 × 0.1 = 528, y = 216, height = 54,
		// placing x and width inside a centred Screen.height square.
		if(m_bIsScreenSpaceWidth){
			rect.width				= Screen.width * oriRect.width;
		} else {
			rect.width				= Screen.height * oriRect.width;
		}
		if(m_bIsScreenSpaceX){
			// Here x is a fraction of the free width: (1920 − 324) × 0.1 = 159.6, so 0 is flush
			// left and 1 flush right.
			rect.x					= (Screen.width - rect.width) * oriRect.x;
		} else {
			rect.x					= 0.5f * (Screen.width - Screen.height) + Screen.height * oriRect.x;
		}
		rect.y						= Screen.height * oriRect.y;
		rect.height					= Screen.height * oriRect.height;
	}
	
	public string ToExportString(){
		string szRtn	= szName + "\t";
		// Rounds back to the integer units the parser reads, so a parsed line round-trips; each
		// field, the last too, ends with a tab.
		szRtn			+= string.Format("{0}\t{1}\t{2}\t{3}\t", (int)Mathf.Round(oriRect.x * 1000), (int)Mathf.Round(oriRect.y * 1000), (int)Mathf.Round(oriRect.width * 1000), (int)Mathf.Round(oriRect.height * 1000));
		szRtn			+= iTextIndex + "\t";
		szRtn			+= (int)eTextAnchor + "\t";
		szRtn			+= szStyle + "\t";
		szRtn			+= szImage + "\t";
		szRtn			+= (int)Mathf.Round(fFontRatio * 10) + "\t";
		szRtn			+= m_bIsScreenSpaceX + "\t";
		szRtn			+= m_bIsScreenSpaceWidth + "\t";
		szRtn			+= color.r + "\t";
		szRtn			+= color.g + "\t";
		szRtn			+= color.b + "\t";
		szRtn			+= color.a + "\t";
		szRtn			+= textColor.r + "\t";
		szRtn			+= textColor.g + "\t";
		szRtn			+= textColor.b + "\t";
		szRtn			+= textColor.a + "\t";
		
		Debug.Log(szRtn);
		
		return szRtn;
	}
	
	public void Log(){
		Debug.Log("szName " + szName);
		Debug.Log("eUtilityType " + eUtilityType);
		Debug.Log("iTextIndex " + iTextIndex);
		Debug.Log("rect " + rect);
		Debug.Log("oriRect " + oriRect);
		Debug.Log("szImage " + szImage);
		Debug.Log("szStyle " + szStyle);
		Debug.Log("eTextAnchor " + eTextAnchor);
		Debug.Log("fFontRatio " + fFontRatio);
		Debug.Log("m_bIsScreenSpaceX " + m_bIsScreenSpaceX);
		Debug.Log("m_bIsScreenSpaceWidth " + m_bIsScreenSpaceWidth);
		Debug.Log("color " + color);
		Debug.Log("textColor " + textColor);
	}
}
