/*
 * Draws a control that takes no input. It shows an optional styled box, an image scaled by
 * m_eTexScaleMode and an optional pre-rendered text texture, all tinted by m_color except the box.
 * Resizing re-renders the text, and DestroyUtil releases the text texture and the material.
 */
using UnityEngine;

public class GUIUtilLabel : GUIUtil
{
    //****************************************************************
    //
    //  public:
    //
    //****************************************************************
    public GUIUtilLabel(GUIData data, TextureLoader loader)
    {
        Init(data, loader);
    }
    public override void UpdateUtil()
    {
    }

    public override void Draw()
    {
        // The box is drawn before GUI.color is set, so m_color does not tint it.
        if (null != m_style)
            GUI.Box(m_rect, string.Empty, m_style);

        GUI.color = m_color;

        if (m_tex)
            GUI.DrawTexture(m_rect, m_tex, m_eTexScaleMode);

        if (null != m_fontTexture && null != m_fontTexture.Texture)
        {
            // A material switches the text to Graphics.DrawTexture, which runs only in Repaint
            // events.
            if (null == m_sysFontMaterial )
                GUI.DrawTexture(m_fontTextureRect, m_fontTexture.Texture);
            else if (Event.current.type.Equals(EventType.Repaint))
                Graphics.DrawTexture(m_fontTextureRect, m_fontTexture.Texture, m_sysFontMaterial);
        }

        // Restores white so later controls are not tinted.
        GUI.color = Color.white;
    }

    protected override void OnResize()
    {
        SetText();
    }
    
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
