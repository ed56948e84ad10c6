/*
 * Base for the GUI widgets: EventArgs carries a widget's name to its click handler, and GUIUtil
 * holds the shared rect, colours, texture, style and rendered text. Init copies a GUIData entry,
 * requests the background texture through the loader and, for non-empty text, renders it with
 * SetText, which places it with SetTextRect by text anchor. Every rect setter also refreshes
 * m_rectOnSelect, a copy grown by 5%, and then calls the subclass's OnResize so it can rebuild its
 * layout; ScaleRectWithoutRedraw changes the rect without that call.
 */
using UnityEngine;

/// <summary>
/// GUI事件參數
/// </summary>
public class EventArgs {
	public string szUtilName;
	/// <summary>
	/// Click does not set this, so handlers get the enum's default value.
	/// </summary>
	public eEventType eEvent;
}

/// <summary>
/// 工具基底類別.
/// </summary>
public abstract class GUIUtil {
	
	public delegate void OnEvent(EventArgs e);
	protected OnEvent m_onClick;
	
	protected Rect m_rect;
	/// <summary>
	/// m_rect grown by 5% toward the upper left with the right and bottom edges kept:
	/// (100,100,200,40) becomes (90,98,210,42).
	/// </summary>
	protected Rect m_rectOnSelect;
	protected string m_szName;
	
	protected Texture2D m_tex;
	protected GUIStyle m_style;
	protected Color m_color;
	protected Color m_textColor;
	
	protected string m_szText;
	protected SysFontTexture_GUI m_fontTexture;
	protected Rect m_fontTextureRect;
	protected Rect m_fontTextureRectOnSelect;
	protected TextAnchor m_eTextAnchor;
	protected int m_iFontSize;
	
	protected eSoundID m_clickSoundID;
	
	public GUIUtil m_nextUtil;
	
	protected ScaleMode m_eTexScaleMode;
	
	/// <summary>
	/// Created by the first SetText that has text and reused afterwards; its colour follows
	/// m_textColor.
	/// </summary>
	protected Material m_sysFontMaterial;
	
	public abstract void UpdateUtil();

	public abstract void Draw();
	
	protected abstract void OnResize();
	
	public abstract void DestroyUtil() ;
	
	/// <summary>
	/// The texture arrives later through SetTexture, so m_tex may be null on the first draws; an
	/// empty image or style name leaves m_tex or m_style null.
	/// </summary>
	public void Init(GUIData data, TextureLoader loader)
	{
		m_color = data.color;
		m_textColor = data.textColor;
		m_szName = data.szName;
		
		m_rect = data.rect;
		
		m_eTexScaleMode = ScaleMode.StretchToFill;
		
		m_szText = Language.GetString(data.iTextIndex);
		
		if(null == data.szImage || string.Empty == data.szImage) {
			m_tex = null;
		}
		else {
			loader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, data.szImage, this.SetTexture, 0);
		}
		if(null == data.szStyle || string.Empty == data.szStyle) {
			m_style = null;
		}
		else {
			m_style = GUIManager.GetStyle(data.szStyle);
		}		
		
		m_eTextAnchor = data.eTextAnchor;
		m_iFontSize = GUIManager.GetFontSizeWithRatio(data.fFontRatio);
		
		if(m_szText != null && string.Empty != m_szText) {
			SetText();
		}
		
		m_rectOnSelect.width = m_rect.width * 1.05f;
		m_rectOnSelect.height = m_rect.height * 1.05f;
		m_rectOnSelect.x = m_rect.x - m_rect.width* 0.05f;
		m_rectOnSelect.y = m_rect.y - m_rect.height* 0.05f;
	}
	
	/// <summary>
	/// Same steps as the first Init, except the texture scale mode comes from mode instead of
	/// StretchToFill.
	/// </summary>
	public void Init(GUIData data, TextureLoader loader, bool bIsStratchWidth, ScaleMode mode)
	{
		m_color = data.color;
		m_textColor = data.textColor;
		m_szName = data.szName;
		
		m_rect = data.rect;
		
		m_eTexScaleMode = mode;
		
		m_szText = Language.GetString(data.iTextIndex);
		
		if(null == data.szImage || string.Empty == data.szImage) {
			m_tex = null;
		}
		else {
			loader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, data.szImage, this.SetTexture, 0);
		}
		if(null == data.szStyle || string.Empty == data.szStyle) {
			m_style = null;
		}
		else {
			m_style = GUIManager.GetStyle(data.szStyle);
		}		
		
		m_eTextAnchor = data.eTextAnchor;
		m_iFontSize = GUIManager.GetFontSizeWithRatio(data.fFontRatio);
		
		if(m_szText != null && string.Empty != m_szText) {
			SetText();
		}
		
		m_rectOnSelect.width = m_rect.width * 1.05f;
		m_rectOnSelect.height = m_rect.height * 1.05f;
		m_rectOnSelect.x = m_rect.x - m_rect.width* 0.05f;
		m_rectOnSelect.y = m_rect.y - m_rect.height* 0.05f;
	}
	
	private void SetTexture(Texture2D tex, int iIndex)
	{
		m_tex = tex;
	}
	
	/// <summary>
	/// Destroys the previous text texture first, so a widget keeps one at a time. Text is rendered
	/// into the rect less 10 pixels each way, clamped at 0. m_szText must not be null here; the
	/// Text setter turns null into an empty string, which leaves m_fontTexture null.
	/// </summary>
	public virtual void SetText()
	{
		if(null != m_fontTexture) {
			m_fontTexture.Destroy();
			m_fontTexture = null;
		}
		if(m_szText.Length > 0) {
			m_fontTexture = new SysFontTexture_GUI(m_iFontSize, m_szText, GUIManager.g_szNormalFontName, m_textColor
				, (int)Mathf.Max(0,m_rect.width - 10), (int)Mathf.Max(0,m_rect.height - 10), true);
			
			SetTextRect();
			
			if (m_sysFontMaterial == null)
			{
				m_sysFontMaterial = new Material(Shader.Find("SysFont/Unlit Transparent"));
			}
			
			m_sysFontMaterial.color = m_textColor;
		}
		
	}
	
	protected void SetTextRect()
	{
		// The inset is at most 5 pixels and shrinks to 0 as the text nears the rect: height 40
		// with 20-pixel text gives min(5, 10) = 5, height 30 gives 0.
		int iGapHeight = 5;
		int iGapWidth = 5;
		if(null != m_fontTexture) {
			iGapHeight = (int)Mathf.Min(5, Mathf.Max(0, m_rect.height - m_fontTexture.TextHeightPixels - 10));
			iGapWidth = (int)Mathf.Min(5, Mathf.Max(0, m_rect.width - m_fontTexture.TextWidthPixels - 10));
			
			m_fontTextureRect = new Rect(m_rect.x + iGapWidth, m_rect.y - iGapHeight, m_fontTexture.WidthPixels, m_fontTexture.HeightPixels);
			// Left anchors keep x plus the inset and centre anchors centre the text width. Middle
			// anchors set y to y + (height + textHeight) / 2 - textureHeight: a 40-high rect,
			// 20-pixel text and a 32-pixel texture give y - 2.
			switch(m_eTextAnchor) {
			case TextAnchor.UpperLeft:
				m_fontTextureRect.y = m_rect.y + m_fontTexture.TextHeightPixels - m_fontTexture.HeightPixels + iGapHeight;
				break;
			case TextAnchor.UpperCenter:
				m_fontTextureRect.x = m_rect.x + (m_rect.width - m_fontTexture.TextWidthPixels) / 2;
				m_fontTextureRect.y = m_rect.y + m_fontTexture.TextHeightPixels - m_fontTexture.HeightPixels + iGapHeight;
				break;
			case TextAnchor.UpperRight:
				m_fontTextureRect.x = m_rect.x + (m_rect.width - m_fontTexture.TextWidthPixels - iGapWidth);
				m_fontTextureRect.y = m_rect.y + m_fontTexture.TextHeightPixels - m_fontTexture.HeightPixels + iGapHeight;
				break;
			case TextAnchor.MiddleLeft:
				m_fontTextureRect.y = m_rect.y + (m_rect.height + m_fontTexture.TextHeightPixels) / 2 - m_fontTexture.HeightPixels;
				break;
			case TextAnchor.MiddleCenter:
				m_fontTextureRect.x = m_rect.x + (m_rect.width - m_fontTexture.TextWidthPixels) / 2;
				m_fontTextureRect.y = m_rect.y + (m_rect.height + m_fontTexture.TextHeightPixels) / 2 - m_fontTexture.HeightPixels;
				break;
			case TextAnchor.MiddleRight:
				m_fontTextureRect.x = m_rect.x + (m_rect.width - m_fontTexture.TextWidthPixels - iGapWidth);
				m_fontTextureRect.y = m_rect.y + (m_rect.height + m_fontTexture.TextHeightPixels) / 2 - m_fontTexture.HeightPixels;
				break;
			case TextAnchor.LowerLeft:
				m_fontTextureRect.y = m_rect.y + m_rect.height - m_fontTexture.HeightPixels - iGapHeight;
				break;
			case TextAnchor.LowerCenter:
				m_fontTextureRect.x = m_rect.x + (m_rect.width - m_fontTexture.TextWidthPixels) / 2;
				m_fontTextureRect.y = m_rect.y + m_rect.height - m_fontTexture.HeightPixels - iGapHeight;
				break;
			case TextAnchor.LowerRight:
				m_fontTextureRect.x = m_rect.x + (m_rect.width - m_fontTexture.TextWidthPixels - iGapWidth);
				m_fontTextureRect.y = m_rect.y + m_rect.height - m_fontTexture.HeightPixels - iGapHeight;
				break;
			}
		}
		
		// Computed even without a text texture, from whatever m_fontTextureRect last held.
		m_fontTextureRectOnSelect.width = m_fontTextureRect.width * 1.05f;
		m_fontTextureRectOnSelect.height = m_fontTextureRect.height * 1.05f;
		m_fontTextureRectOnSelect.x = m_fontTextureRect.x - m_fontTextureRect.width * 0.05f;
		m_fontTextureRectOnSelect.y = m_fontTextureRect.y - m_fontTextureRect.height * 0.05f;
	}
	
	public void SetOnClick(OnEvent onClick, eSoundID eSound)
	{
		m_onClick = onClick;
		m_clickSoundID = eSound;
	}
	
	/// <summary>
	/// The click sound plays whether or not a handler is set.
	/// </summary>
	public virtual void Click()
	{
		if(null != m_onClick) {
			EventArgs e = new EventArgs();
			e.szUtilName = m_szName;
			m_onClick(e);
		}
		Main.g_soundManager.PlayOneShot(m_clickSoundID, false);
	}
	
	/// <summary>
	/// Skips OnResize, so subclass layouts such as digit slots keep their old positions.
	/// </summary>
	public void ScaleRectWithoutRedraw(Rect rNew)
	{
		m_rect = rNew;
		m_rectOnSelect.width = m_rect.width * 1.05f;
		m_rectOnSelect.height = m_rect.height * 1.05f;
		m_rectOnSelect.x = m_rect.x - m_rect.width* 0.05f;
		m_rectOnSelect.y = m_rect.y - m_rect.height* 0.05f;
	}
	
	public float TextWidth {
		get {
			if(null != m_fontTexture) {
				// Adds back the 10 pixels SetText subtracts from the rect width.
				return m_fontTexture.TextWidthPixels + 10;
			}
			return 0;
		}
	}
	
	public Rect Rect {
		// The position and size setters update the matching parts of m_rectOnSelect, then call
		// OnResize.
		set {
			m_rect = value;
	        m_rectOnSelect.width = m_rect.width * 1.05f;
	        m_rectOnSelect.height = m_rect.height * 1.05f;
	        m_rectOnSelect.x = m_rect.x - m_rect.width * 0.05f;
	        m_rectOnSelect.y = m_rect.y - m_rect.height * 0.05f;
	        OnResize();
		}
		get {
			return m_rect;
		}
	}
	
	public float X {
		set {
			m_rect.x = value;
	        m_rectOnSelect.x = m_rect.x - m_rect.width * 0.05f;
	        OnResize();
		}
		get {
			return m_rect.x; 
		}
	}
	
	public float Y {
		set {
			m_rect.y = value;
	        m_rectOnSelect.y = m_rect.y - m_rect.height * 0.05f;
	        OnResize();
		}
		get {
			return m_rect.y; 
		}
	}
	
	public float Width {
		set {
			m_rect.width = value;
	        // The selection rect's x depends on width, so it is refreshed here too.
	        m_rectOnSelect.width = m_rect.width * 1.05f;
	        m_rectOnSelect.x = m_rect.x - m_rect.width * 0.05f;
	        OnResize();
		}
		get {
			return m_rect.width; 
		}
	}
	
	public float Height {
		set {
			m_rect.height = value;
	        m_rectOnSelect.height = m_rect.height * 1.05f;
	        m_rectOnSelect.y = m_rect.y - m_rect.height * 0.05f;
	        OnResize();
		}
		get {
			return m_rect.height; 
		}
	}
	
	public Texture2D Texture {
		set {
			m_tex = value;
		}
		get {
			return m_tex;
		}
	}
	
	public string Name {
		set {
			Debug.LogWarning("setting util name " + m_szName + " to " + value);
			m_szName = value;
		}
		get {
			return m_szName;
		}
	}

	public int FontSize {
		set {
			// Re-renders the text even when the size is unchanged.
			m_iFontSize = value;
			SetText();
		}
		get {
			return m_iFontSize;
		}
	}
	
	public string Text {
		set {
			if(null == value) {
				value = string.Empty;
			}
			// Re-renders only when the text actually changes.
			if(m_szText != value) {
				m_szText = value;
				SetText();
			}
		}
		get {
			return m_szText;
		}
	}
	
	/// <summary>
	/// Tints only the widget; the text colour comes from m_textColor.
	/// </summary>
	public Color Color {
		set {
			m_color = value;
		}
		get {
			return m_color;
		}
	}
	
	public float ColorA {
		set {
			m_color.a = value;
		}
		get {
			return m_color.a;
		}
	}
}
