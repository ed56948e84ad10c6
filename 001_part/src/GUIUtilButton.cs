/*
 * Draws a clickable control in Unity's immediate-mode GUI. It places a styled or invisible button
 * over the rect, puts an optional image on top, then adds an optional pre-rendered text texture,
 * all tinted by m_color. With scaling on, a control that holds keyboard focus draws into
 * m_rectOnSelect instead of m_rect. A click raises m_onClick with the control name and CLICK.
 * Resizing re-renders the text, and DestroyUtil releases the text texture and material.
 */
using UnityEngine;

public class GUIUtilButton : GUIUtil
{
    /// <summary>
    /// When false, focus never switches the control to the selection rect.
    /// </summary>
    private bool m_bIsScale = true;

    //****************************************************************
    //
    //  public:
    //
    //****************************************************************
    public GUIUtilButton(GUIData data, TextureLoader loader, bool bIsScale = true)
    {    
        m_bIsScale = bIsScale;
        Init(data, loader);
    }

    public override void UpdateUtil()
    {
    }

    public override void Draw()
    {
        bool bIsClick = false;

        GUI.color = m_color;

        // GetNameOfFocusedControl matches the name given by SetNextControlName below, so naming
        // the button on every pass is what lets its focus be found on later passes.
        if (m_bIsScale && m_szName == GUI.GetNameOfFocusedControl())
        { 
            if (null != m_style)
            {
                GUI.SetNextControlName(m_szName);
                bIsClick = GUI.Button(m_rectOnSelect, string.Empty, m_style);
            }
            else
            {
                GUI.SetNextControlName(m_szName);
                // With no style, the transparent style keeps the button itself invisible, so only
                // the textures drawn after it show.
                bIsClick = GUI.Button(m_rectOnSelect, string.Empty, GUIManager.m_transparentStyle);
            }

            if (m_tex)
                GUI.DrawTexture(m_rectOnSelect, m_tex);

            if (null != m_fontTexture && null != m_fontTexture.Texture)
            {
                // Without a material the text goes through GUI.DrawTexture; with one,
                // Graphics.DrawTexture is called only during Repaint, the one OnGUI event in which
                // direct drawing belongs.
                if (null == m_sysFontMaterial)
                    GUI.DrawTexture(m_fontTextureRect, m_fontTexture.Texture);
                else if (Event.current.type.Equals(EventType.Repaint))
                    Graphics.DrawTexture(m_fontTextureRect, m_fontTexture.Texture, m_sysFontMaterial);
            }
        }
        else
        {
            if (null != m_style)
            {
                GUI.SetNextControlName(m_szName);
                bIsClick = GUI.Button(m_rect, string.Empty, m_style);
            }
            else
            {
                GUI.SetNextControlName(m_szName);
                bIsClick = GUI.Button(m_rect, string.Empty, GUIManager.m_transparentStyle);
            }
            if (m_tex)
                GUI.DrawTexture(m_rect, m_tex);

            if (null != m_fontTexture && null != m_fontTexture.Texture)
            {
                if (null == m_sysFontMaterial)
                    GUI.DrawTexture(m_fontTextureRect, m_fontTexture.Texture);
                else if (Event.current.type.Equals(EventType.Repaint))
                    Graphics.DrawTexture(m_fontTextureRect, m_fontTexture.Texture, m_sysFontMaterial);
            }
        }

        

        // Resetting the tint keeps m_color from spreading to controls drawn after this one.
        GUI.color = Color.white;

        // The handler runs after all drawing and the color reset, so it starts from a white
        // GUI.color.
        if (bIsClick && m_onClick != null)
        {
            EventArgs data = new EventArgs();
            data.szUtilName = m_szName;
            data.eEvent = eEventType.CLICK;
            m_onClick(data);
        }
    }

    protected override void OnResize()
    {
        SetText();
    }

    /// <summary>
    /// The text texture and material are destroyed, while m_tex is only cleared.
    /// </summary>
    public override void DestroyUtil()
    {
        if (null != m_fontTexture)
        {
            m_fontTexture.Destroy();
        }

        if (null != m_sysFontMaterial)
            GameObject.Destroy(m_sysFontMaterial);

        m_tex = null;
    }

    //****************************************************************
    //
    //  private:
    //
    //****************************************************************
}
