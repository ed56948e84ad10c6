// Stand-in for an outside text-to-texture plug-in (not available here): the "texture" carrying
// the text is a Texture2D named after the text, sized from the text length and font size.
using UnityEngine;

public class SysFontTexture_GUI
{
	Texture2D m_tex;
	int m_iTextWidth;
	int m_iTextHeight;

	/// <summary>Each character is half the font size wide, or the full size for wide (CJK)
	/// characters; lines are the font size high. Multi-line text wraps at iMaxWidth (when above
	/// zero) and at '\n'. The font name and colour are not used.</summary>
	public SysFontTexture_GUI(int iFontSize, string szText, string szFontName, Color color, int iMaxWidth, int iMaxHeight, bool bIsMultiLine)
	{
		int iLines = 1;
		int iLineWidth = 0;
		int iWidest = 0;
		foreach (char c in szText)
		{
			if (c == '\n' && bIsMultiLine)
			{
				++iLines;
				iLineWidth = 0;
				continue;
			}
			int iCharWidth = c < 0x2E80 ? iFontSize / 2 : iFontSize;
			if (bIsMultiLine && iMaxWidth > 0 && iLineWidth > 0 && iLineWidth + iCharWidth > iMaxWidth)
			{
				++iLines;
				iLineWidth = 0;
			}
			iLineWidth += iCharWidth;
			iWidest = System.Math.Max(iWidest, iLineWidth);
		}
		m_iTextWidth = iWidest;
		m_iTextHeight = iLines * iFontSize;
		m_tex = new Texture2D(System.Math.Max(1, m_iTextWidth), System.Math.Max(1, m_iTextHeight));
		m_tex.name = szText;
	}

	public Texture Texture
	{
		get { return m_tex; }
	}

	public int WidthPixels
	{
		get { return m_tex != null ? m_tex.width : 0; }
	}

	public int HeightPixels
	{
		get { return m_tex != null ? m_tex.height : 0; }
	}

	public int TextWidthPixels
	{
		get { return m_iTextWidth; }
	}

	public int TextHeightPixels
	{
		get { return m_iTextHeight; }
	}

	/// <summary>Releases the texture; Texture is null afterwards.</summary>
	public void Destroy()
	{
		if (m_tex != null)
		{
			UnityEngine.Object.Destroy(m_tex);
		}
		m_tex = null;
	}
}
