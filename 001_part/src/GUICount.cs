/*
 * Draws an integer as a row of digit images, one texture per digit 0–9, in a fixed number of
 * overlapping slots inside the rect. The constructor requests the ten textures, sizes the slots
 * from the rect and overlap ratio, and picks an update routine by anchor: right anchors use
 * MiddleRightUpdate, all others MiddleCenterUpdate. UpdateCount runs that routine, which turns the
 * value into per-slot digits in m_iCurrentNums (-1 meaning blank) and, in the centred mode with
 * zeros hidden, also moves the slot rects. Draw paints the digits; OnResize, reached through the
 * base class's rect setters, rebuilds the layout and reruns the update with the same value.
 */
using UnityEngine;

/// <summary>
/// 數字顯示工具
/// 包含尺寸變更.
/// </summary>
public class GUICount : GUIUtil {
	
	
	/// <summary>
	/// Signature of both update routines; m_update holds the one chosen by anchor, and UpdateCount
	/// and OnResize call through it.
	/// </summary>
	public delegate void Update(int iCurrent); 
	protected Update m_update;
	
	/// <summary>
	/// Indexed by digit value; entries stay null until the loader's callback fills them, and Draw
	/// skips null entries.
	/// </summary>
	public Texture2D[] m_textures;
	
	private Rect[] m_digitRects;
	
	
	#region member
	private float m_fWidth = 20;
	
	/// <summary>
	/// Horizontal step between slot starts, m_fWidth * (1 - m_fOverlayRatio); with ratio 0 the
	/// slots sit edge to edge.
	/// </summary>
	private float m_fOverLay;
	private float m_fOverlayRatio;
	
	/// <summary>
	/// Digit per slot in Draw's order; -1 is not drawn. The centred hidden-zero path reallocates it
	/// to the number of shown digits.
	/// </summary>
	private int[] m_iCurrentNums;
	
	/// <summary>
	/// Last value given to the update routines, which do nothing when the new value equals it.
	/// </summary>
	private int m_iCount;
	
	private bool m_bIsShowZero;
	#endregion
	
	public GUICount(GUIData data, TextureLoader texLoader, int iDigit, int iValue, bool bIsShowZero = true, float fOverlay = 0)
	{
		m_textures = new Texture2D[10];
		// szStyle is a format pattern: string.Format(szStyle, i) names the texture for digit i,
		// stored at index i by the callback. A null or empty style requests nothing, so nothing is
		// drawn.
		if (data.szStyle == null) {
			Debug.LogError("[GUICount] null style name,  data:" + data.szName);
		}
		else if (data.szStyle.Length == 0) {
			Debug.LogError("[GUICount] error length, data:" + data.szName + " data.szStyle:" + data.szStyle);
			Debug.LogError("data.szStyle length: " + data.szStyle.Length);
		}
		else {
			for (int i = 0; i < 10;++i ) {
				texLoader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, string.Format(data.szStyle, i), this.SetIndexedTexture, i);
			}
		}
		m_color = data.color;
		m_rect = data.rect;
		
		m_iCurrentNums = new int[iDigit];
		m_digitRects = new Rect[iDigit];
		
		m_fOverlayRatio = fOverlay;
		
		// Slot width chosen so the slots fill the rect exactly: width 100, 3 digits, ratio 0.5
		// give 100 / (3 - 1) = 50 and a step of 25, so slots at x, x+25, x+50 end at x+100.
		m_fWidth = m_rect.width / (iDigit - m_fOverlayRatio *(iDigit - 1));
		m_fOverLay = m_fWidth * (1 - m_fOverlayRatio);
				
		EnableShowZero(bIsShowZero);
		
		// -1 lets the first m_update below pass its change check for any start value except -1.
		m_iCount = -1;
		switch(data.eTextAnchor) {
		case TextAnchor.UpperRight:
		case TextAnchor.MiddleRight:
		case TextAnchor.LowerRight:
			m_update = MiddleRightUpdate;
			Rect newRect = new Rect(m_rect.x, m_rect.y, m_fWidth, m_rect.height);
			for (int i = 0; i < iDigit;++i )
			{
				m_digitRects[i] = newRect;
				newRect.x += m_fOverLay;
			}
			break;
		default:
		{
			m_update = MiddleCenterUpdate;
		}
			break;
		}
		m_update(iValue);
	}
	
	public void SetIndexedTexture(Texture2D tex, int iIndex)
	{
		m_textures[iIndex] = tex;
	}
	
	/// <summary>
	/// Turning padding on resets every slot to digit 0 at its fixed position, undoing the shortened
	/// array and moved rects of the hidden-zero centred path. m_iCount is kept, so zeros show until
	/// UpdateCount gets a different value. Turning it off only sets the flag.
	/// </summary>
	public void EnableShowZero(bool bValue)
	{
		m_bIsShowZero = bValue;
		if(m_bIsShowZero) {
			int length = m_digitRects.Length;
			m_iCurrentNums = new int[length];
			Rect newRect = new Rect(m_rect.x, m_rect.y, m_fWidth, m_rect.height);
			for (int i = 0; i < length;++i ) {
				m_digitRects[i] = newRect;
				newRect.x += m_fOverLay;
			}
		}
	}
	
	public override void UpdateUtil ()
	{
		
	}

	public void UpdateCount(int iCurrent)
	{
		m_update(iCurrent);
	}
	
	private void MiddleCenterUpdate(int iCurrent)
	{
		if(null == m_digitRects) {
			return;
		}
		if(m_iCount != iCurrent) {
			m_iCount = iCurrent;
			
			if(m_bIsShowZero) {
				//過大值處理
				/*
				 * 異常：
				 * digit = 1
				 * count = 10
				 * length = 2
				 * 
				 * digit = 3
				 * count = 1000
				 * length = 4
				 */
				int temp = m_iCount;
                // A negative value shows as zeros.
                if (0 > m_iCount)
			    {
				    temp = 0;
			    }
                string szNum = temp.ToString();
			    int iDecode = 0;

                // j is the number of leading zero slots: 3 slots and 7 give [0,0,7]. A longer
                // value keeps only its last characters: 3 slots and 1000 give "000", 12345 gives
                // "345".
                int j = m_iCurrentNums.Length - szNum.Length;
                if (j < 0)
                {
                    szNum = szNum.Substring(-j, m_iCurrentNums.Length);
                    j = 0;
                }
			    for(int i = 0; i < m_iCurrentNums.Length; ++i)
                {
                    if (i < j)
                    {
                        m_iCurrentNums[i] = 0;
                    }
				    else if(int.TryParse(szNum[i - j].ToString(), out iDecode)) {
					    m_iCurrentNums[i] = iDecode;
				    }
				    else {
					    m_iCurrentNums[i] = 0;
				    }
			    }
			}
			else {
				// Zero and negative values show one 0 in a slot at the middle of the rect, and the
				// digit array shrinks to one entry.
				if(0 >= m_iCount) {
					m_iCurrentNums = new int[1];
					m_iCurrentNums[0] = 0;
					m_digitRects[0] = new Rect(m_rect.x + (m_rect.width - m_fWidth) * 0.5f, m_rect.y, m_fWidth, m_rect.height);
				}
				else {
					string szNum = m_iCount.ToString();
					// Only as many entries as there are rects are filled and placed, and Draw
					// stops at m_digitRects.Length, so 12345 in 3 slots draws 1, 2, 3.
					m_iCurrentNums = new int[szNum.Length];
					int iDecode = 0;
					int iLength = Mathf.Min(szNum.Length, m_iCurrentNums.Length);
					Rect newRect = new Rect(m_rect.x + (m_rect.width - m_fOverLay *(szNum.Length - 1)) * 0.5f, m_rect.y, m_fWidth, m_rect.height);
					for(int i = 0; i < Mathf.Min(m_digitRects.Length, iLength); ++i) {
						if(int.TryParse(szNum[i].ToString(), out iDecode)) {
							m_iCurrentNums[i] = iDecode;
						}
						else {
							m_iCurrentNums[i] = 0;
						}
						m_digitRects[i] = newRect;
						newRect.x += m_fOverLay;
					}
				}
			}
		}
	}
	
	private void MiddleRightUpdate(int iCurrent)
	{	
		if(null == m_digitRects) {
			return;
		}
		if(m_iCount != iCurrent) {
			m_iCount = iCurrent;
			
			// Slots left of the value's digits keep this fill: 0 when padding, -1 (not drawn)
			// otherwise.
			if(m_bIsShowZero) {
			for (int i = 0; i < m_digitRects.Length; ++i)
			{
				m_iCurrentNums[i] = 0;
			}
			}
			else {
                for (int i = 0; i < m_digitRects.Length; ++i)
                {
                    m_iCurrentNums[i] = -1;
                }
			}
			
			string szNum = m_iCount.ToString();
			
			//過大值處理
			/*
			 * 異常：
			 * digit = 1
			 * count = 10
			 * length = 2
			 * 
			 * digit = 3
			 * count = 1000
			 * length = 4
			 */
			if(szNum.Length > m_digitRects.Length) {
				szNum = szNum.Substring(szNum.Length - m_digitRects.Length, m_digitRects.Length);
			}
			
			int iDecode = 0;

            // Copies right to left, last character into the last slot: 3 slots and 42 with zeros
            // hidden give [-1,4,2]. A minus sign fails TryParse, so -5 draws like 5.
            for (int i = m_digitRects.Length - 1, j = szNum.Length - 1; j >= 0 && i >= 0; --i, --j)
            {
				if(int.TryParse(szNum[j].ToString(), out iDecode)) {
					m_iCurrentNums[i] = iDecode;
                }
			}
		}
	}
	
	public override void Draw()
	{
		int num = 0;
		GUI.color = m_color;
		if(null != m_textures && null != m_iCurrentNums && null != m_digitRects) {
			for (int i = 0; i < m_iCurrentNums.Length;++i ) {
				if(i < m_digitRects.Length) {
					num = m_iCurrentNums[i];
					if(0 <= num && null != m_textures[num]) {
						GUI.DrawTexture(m_digitRects[i], m_textures[num]);
					}
				}
			}
		}
	}
	
	protected override void OnResize()
	{
		// Making m_iCount differ from tempCount forces the UpdateCount at the end to recompute
		// digits and, in the centred hidden-zero path, slot positions for the same value.
		int tempCount = m_iCount; ++m_iCount;//huge hack; to let the count be refreshed
		int iLength = m_digitRects.Length;
		m_fWidth = m_rect.width / iLength;
		
		m_fWidth = m_rect.width / (iLength - m_fOverlayRatio *(iLength - 1));
		m_fOverLay = m_fWidth * (1 - m_fOverlayRatio);
		
		if(m_bIsShowZero) {
			Rect temprect = new Rect(m_rect.x, m_rect.y, m_fWidth, m_rect.height);
			for (int i = 0; i < iLength;++i) {
				m_digitRects[i] = temprect;
				temprect.x += m_fOverLay;
			}
		}
		UpdateCount(tempCount);
	}
	
	public int Count {
		get {
			return m_iCount;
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
