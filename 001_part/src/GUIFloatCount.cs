/*
 * Draws a number, optionally with decimals, as a row of images: textures 0–9 are digits and
 * texture 10 is the decimal point. SetFormat builds a format string from the integer and decimal
 * digit counts, and UpdateCount maps each character of the formatted value to a texture index per
 * slot. OnResize lays the slots across the rect with a tighter gap around the point slot. The
 * constructor runs SetFormat and OnResize before the first UpdateCount, because the update needs
 * both the format and the slot rects.
 */
using UnityEngine;

/// <summary>
/// 數字顯示工具
/// 僅包含尺寸變更.
/// </summary>
public class GUIFloatCount : GUIUtil {
	
	private Texture2D[] m_textures;
	private Texture2D m_pointTexture;
	
	private Rect[] m_digitRects;
	private Rect m_pointRect;
	
	private int[] m_iCurrentNums;
	
	private float m_fCount;
	
	private int m_iPointDigit = 1;
	private int m_iIntDigit = 1;
	private int m_iDigit = 1;

	private float m_fWidth = 20;
	/// <summary>
	/// Step between slots as a fraction of slot width; the constructor sets it to 1 - fOverlay, so
	/// 1 means no overlap.
	/// </summary>
	private float m_fOverlayRatio = 1f;
	
	private bool m_bShowZero;
	private bool m_bShowPoint;
	
	private string m_szCount = string.Empty;
	private string m_szFormat = string.Empty;

	public GUIFloatCount(GUIData data, TextureLoader texLoader, int iIntDigit, int iPointDigit, float fOri, 
						bool bIsShowZero, float fOverlay)
	{
		m_color = data.color;
		m_bShowZero = bIsShowZero;
		m_fOverlayRatio = 1 - fOverlay;
		string szStyle = data.szStyle;
		if(null != szStyle
		&& szStyle.Length > 0) 
		{
			m_textures = new Texture2D[11];
			
			for (int i = 0; i < 10;++i ) {
				texLoader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, string.Format(data.szStyle, i), this.SetIndexedTexture, i);
			}
			// Split returns at least one part, so the point image is named by the style text
			// before its first '{' plus "point".
			string[] split = szStyle.Split('{');
			if(null != split && split.Length > 0) {
				texLoader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, split[0] + "point", this.SetIndexedTexture, 10);
				Debug.Log(split[0] + "point");
			}
		}
		else {
			Debug.LogWarning("[GUICount] szStyle error " + szStyle);
		}
		m_rect = data.rect;
		
		// With decimals one extra slot holds the point: 2 integer and 1 decimal digit give 4
		// slots.
		m_iIntDigit = iIntDigit >= 0 ? iIntDigit : 0;
		if(iPointDigit > 0) {
			m_bShowPoint = true;
			m_iPointDigit = iPointDigit;
			m_iDigit = m_iIntDigit + m_iPointDigit + 1;
		}
		else {
			m_bShowPoint = false;
			m_iPointDigit = 0;
			m_iDigit = m_iIntDigit;
		}

		m_digitRects = new Rect[m_iDigit];
		m_iCurrentNums = new int[m_iDigit];
		
		SetFormat();
		OnResize();
		
		// -1 lets the first UpdateCount pass its change check unless fOri is -1.
		m_fCount = -1;
		UpdateCount(fOri);
	}

	public override void UpdateUtil(){
	}
	
	public void SetIndexedTexture(Texture2D tex, int iIndex)
	{
		m_textures[iIndex] = tex;
	}

	public void UpdateCount(float fCurrent)
	{
		if(null == m_digitRects) {
			return;
		}
		
		if(m_fCount != fCurrent) {
			m_fCount = fCurrent;
			// Without decimals the int cast truncates toward zero before formatting; with them the
			// format rounds to the decimal count.
			if( m_bShowPoint ) 
				m_szCount = string.Format(m_szFormat, m_fCount);
			else
				m_szCount = string.Format(m_szFormat, (int)m_fCount);
			
			// A result longer than the slots sets every slot to 10, so each draws the point image:
			// 123.4 with {0:00.0} needs 5 of 4 slots.
			if(m_szCount.Length > m_digitRects.Length) 
			{
				for (int i = 0; i < m_digitRects.Length; ++i) {
					m_iCurrentNums[i] = 10;
				}
				return;
			}
			
			int iDecode = 0;
			int iLength = Mathf.Min(m_szCount.Length, m_digitRects.Length);
			// Padded mode writes from slot 0 and leaves slots past the string's length untouched.
			// Characters other than digits and '.', such as '-', become 0.
			if(m_bShowZero) {
				for(int i = 0; i < iLength; ++i) {
					if(m_szCount[i] == '.') {
						m_iCurrentNums[i] = 10;
					}
					else if(int.TryParse(m_szCount[i].ToString(), out iDecode)) {
						m_iCurrentNums[i] = iDecode;
					}
					else {
						m_iCurrentNums[i] = 0;
					}
				}
			}
			else {
				// The string is right-aligned and the leading slots blanked: 4 slots and "3.1"
				// give [-1,3,10,1].
				int iIgonre = m_digitRects.Length - m_szCount.Length;
				for(int i = 0; i < iIgonre; ++i) {
					m_iCurrentNums[i] = -1;
				}
				for(int i = 0; i < iLength; ++i) {
					if(m_szCount[i] == '.') {
						m_iCurrentNums[i + iIgonre] = 10;
					}
					else if(int.TryParse(m_szCount[i].ToString(), out iDecode)) {
						m_iCurrentNums[i + iIgonre] = iDecode;
					}
					else {
						m_iCurrentNums[i + iIgonre] = 0;
					}
				}
			}
		}
	}
	
	public override void Draw()
	{
		int num = 0;
		if(null != m_textures && null != m_iCurrentNums && null != m_digitRects) {
			Color oriColor = GUI.color;
			GUI.color = m_color;
			for (int i = 0; i < m_iCurrentNums.Length;++i ) {
				if(i < m_digitRects.Length && m_iCurrentNums[i] >= 0) {
					num = m_iCurrentNums[i];
					// A slot whose image has not arrived is drawn as a box labelled with its
					// index, so a missing point shows "10".
					if(null != m_textures[num]) {
						GUI.DrawTexture(m_digitRects[i], m_textures[num]);
					}
					else {
						GUI.Box(m_digitRects[i],num.ToString());
					}
				}
			}
			GUI.color = oriColor;
		}
	}
	
	/// <summary>
	/// Builds a custom numeric format: padded with 2 integer and 1 decimal digit it is {0:00.0},
	/// turning 3.14 into "03.1"; unpadded it is {0:0.0}, giving "3.1"; without decimals it is
	/// {0:0}.
	/// </summary>
	protected void SetFormat()
	{
		if(m_iPointDigit > 0) {
			if(m_bShowZero) {
				m_szFormat = "{0:";
				
				for (int i = 0; i < m_iIntDigit;++i ) {
					m_szFormat += "0";
				}
				m_szFormat += ".";
				for (int i = m_iIntDigit + 1; i < m_iDigit;++i ) {
					m_szFormat += "0";
				}
				m_szFormat += "}";
			}
			else {
				m_szFormat = "{0:0.";
				for (int i = m_iIntDigit + 1; i < m_iDigit;++i ) {
					m_szFormat += "0";
				}
				m_szFormat += "}";
			}
		}
		else {
			m_szFormat = "{0:0}";
		}
	}
	
	protected override void OnResize ()
	{		
		if(m_iPointDigit > 0) 
		{
			// The point slot sits 30% of a width left of where the next digit would go, and
			// decimals start half a width after that: 2 integer and 1 decimal digit, no overlap, a
			// 38-wide rect give width 38 / 3.8 = 10, digits at x and x+10, point at x+17, decimal
			// at x+25.
			m_fWidth = m_rect.width / (m_iDigit - 0.2f - (1 - m_fOverlayRatio) *(m_iDigit-2));//hack
			Rect newRect = new Rect(m_rect.x, m_rect.y, m_fWidth, m_rect.height);
			for (int i = 0; i < m_iIntDigit;++i ) 
			{
				m_digitRects[i] = newRect;
				newRect.x += m_fWidth * m_fOverlayRatio;
			}
			
			m_digitRects[m_iIntDigit] = new Rect(newRect.x - 0.3f*newRect.width, newRect.y, newRect.width, newRect.height);
			newRect.x += 0.5f * m_fWidth;
			for (int i = m_iIntDigit + 1; i < m_digitRects.Length;++i ) 
			{
				m_digitRects[i] = newRect;
				newRect.x += m_fWidth * m_fOverlayRatio;
			}
		}
		else{
			// Without a point, n slots stepping by m_fWidth * m_fOverlayRatio span the rect
			// exactly.
			m_fWidth = m_rect.width / (m_iDigit - (1 - m_fOverlayRatio) *(m_iDigit - 1));
			Rect newRect = new Rect(m_rect.x, m_rect.y, m_fWidth, m_rect.height);
			for (int i = 0; i < m_iDigit;++i ) 
			{
				m_digitRects[i] = newRect;
				newRect.x += m_fWidth * m_fOverlayRatio;
			}
		}
	}

	public float Count {
		get {
			return m_fCount;
		}
	}
	
 	public override void DestroyUtil() 
	{
		if(null != m_textures) {
			for (int i = 0; i < m_textures.Length; ++i) {
				m_textures[i] = null;
			}
			m_textures = null;
		}
	}
}
