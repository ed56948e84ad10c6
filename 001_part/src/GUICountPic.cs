/*
 * Draws one picture chosen by the count: texture i, named by string.Format(data.szStyle, i), fills
 * the rect when the count is i.
 */
using UnityEngine;

/// <summary>
/// 以圖片替換文字的計數器類別。
/// </summary>
public class GUICountPic : GUIUtil {
	
	public Texture2D[] m_textures;
	
	
	#region member

	private int m_iCount;
	
	private bool m_bIsShowZero;
	#endregion

	
	public GUICountPic(GUIData data, TextureLoader texLoader, int iCount, int iValue,	
					bool bIs0ShowPic = true)
	{
		// false loads indexes 0 to iCount, true loads 0 to iCount - 1.
		if ( false == bIs0ShowPic )
			m_textures = new Texture2D[iCount + 1];
		else
			m_textures = new Texture2D[iCount];
								
		for (int i = 0; i < m_textures.Length;++i ) {
			texLoader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, string.Format(data.szStyle, i), this.SetIndexedTexture, i);
		}
		m_color = data.color;
		m_rect = data.rect;
		
		EnableShowZero( bIs0ShowPic );
		
		m_iCount = -1;
		
		UpdateCount(iValue);
	}
	
	public void SetIndexedTexture(Texture2D tex, int iIndex)
	{
		m_textures[iIndex] = tex;
	}
	
	public void EnableShowZero(bool bValue)
	{
		m_bIsShowZero = bValue;

	}
	
	public override void UpdateUtil ()
	{
		
	}

	/// <summary>
	/// Stores the value with no range check; Draw does the checking.
	/// </summary>
	public void UpdateCount(int iCurrent)
	{
		m_iCount = iCurrent;
	}
	
	public override void Draw()
	{
		// Values outside the loaded range draw nothing, and so does 0 when zero display is off;
		// GUI.color is reset to white after drawing.
		if(null != m_textures && 0 <= m_iCount && m_iCount < m_textures.Length) 
		{
			if ( 0 == m_iCount && false == m_bIsShowZero )
			    return;
			GUI.color = m_color;
			if(null != m_textures[m_iCount]) 
			{
				GUI.DrawTexture(m_rect, m_textures[m_iCount]);
			}
			GUI.color = Color.white;
		}
	}
	
	/// <summary>
	/// The picture is drawn straight into m_rect, so there is no layout to rebuild.
	/// </summary>
	protected override void OnResize()
	{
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
