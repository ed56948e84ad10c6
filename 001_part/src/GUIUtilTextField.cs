/*
 * Shows a plain text input. Tapping the rect, or calling Click, opens a touch-screen keyboard with
 * its default options, and the returned text is rendered as it is. Draw polls the keyboard each
 * frame and reads its text once it is inactive or done, then drops the reference. A changed value
 * passes through getKeyboardInput, where m_onFixTextChanged may rewrite it or m_onTextChanged is
 * raised, and then SetText re-renders it. Resizing also re-renders, and DestroyUtil frees the text
 * texture and material.
 */
using UnityEngine;

public class GUIUtilTextField : GUIUtil
{
    public delegate void OnTextChanged(GUIUtilTextField text);
    protected OnTextChanged m_onTextChanged;
    
    public delegate string OnFixTextChanged(string tmp);
    protected OnFixTextChanged m_onFixTextChanged;
    protected TouchScreenKeyboard m_keyboard;
    protected TouchScreenKeyboardType m_eTouchKeyboardType;
    protected int m_iMaxCount = 25;
    public string Text
    {
        get
        {
            return m_szText;
        }
        set
        {
            m_szText = value;
            // Null or empty text skips SetText, so the texture last rendered stays in place.
            if ( null != m_szText && string.Empty != m_szText )
                SetText();
        }
    }
    //****************************************************************
    //
    //  public:
    //
    //****************************************************************
    public GUIUtilTextField(GUIData data, TextureLoader loader, OnTextChanged onChange = default(OnTextChanged), OnFixTextChanged onFixChange = default(OnFixTextChanged), int maxCount = 30, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default)
    {
        m_iMaxCount = maxCount; 
        m_onTextChanged = onChange;
        m_onFixTextChanged = onFixChange;
        m_eTouchKeyboardType = type;

        Init(data, loader);
    }
    
    public override void UpdateUtil()
    {
    }

    public override void Draw()
    {
        bool bClick = false;

        // copy starts as the current text, so the check below sees no change while no keyboard has
        // finished.
        string copy = m_szText;

        if (m_tex)
            GUI.DrawTexture(m_rect, m_tex);

        if (null == m_style)
        {
            {
                if (GUI.Button(m_rect, string.Empty, GUIManager.m_transparentStyle))
                {
                    if (null != m_keyboard && m_keyboard.active)
                        m_keyboard.active = false;

                    // Closing any open keyboard first keeps only one keyboard tracked; unlike the
                    // password field, no secure or autocorrect options are passed.
                    m_keyboard = TouchScreenKeyboard.Open(m_szText, m_eTouchKeyboardType);
                }
            }
        }
        else
        {
            if (GUI.Button(m_rect, string.Empty, m_style))
            {
                if (null != m_keyboard && m_keyboard.active)
                    m_keyboard.active = false;

                m_keyboard = TouchScreenKeyboard.Open(m_szText, m_eTouchKeyboardType);
            }
        }

        if (null != m_keyboard)
        {
            // While the keyboard is open and not done nothing is read. A closed or finished
            // keyboard gives up its text once, and its reference is cleared.
            if (true == m_keyboard.active && false == m_keyboard.done)
            {
            }
            else
            {
                copy = m_keyboard.text;
                m_keyboard = null;
            }
        }
        
        // Callbacks and re-rendering run only when the text actually changed.
        if (m_szText != copy)
        {
            getKeyboardInput(copy);
        }

        if (null != m_fontTexture && null != m_fontTexture.Texture)
        {
            // With a material, the text is drawn by Graphics.DrawTexture, and only during Repaint
            // events.
            if (null == m_sysFontMaterial)
                GUI.DrawTexture(m_fontTextureRect, m_fontTexture.Texture);
            else if (Event.current.type.Equals(EventType.Repaint))
                Graphics.DrawTexture(m_fontTextureRect, m_fontTexture.Texture, m_sysFontMaterial);
        }
        
        if (bClick )
        {
            Click();
        }

    }

    /// <summary>
    /// Lets code open the keyboard as a tap would; any keyboard still active is closed first.
    /// </summary>
    public override void Click()
    {
        if (null != m_keyboard && m_keyboard.active)
            m_keyboard.active = false;

        m_keyboard = TouchScreenKeyboard.Open(m_szText, m_eTouchKeyboardType);
        Debug.Log("open keyboard");
    }

    protected void getKeyboardInput(string szNewText)
    {
        // If a fix callback is set, its result is stored and m_onTextChanged is not raised; either
        // way, SetText re-renders the stored text.
        if (null != m_onFixTextChanged)
            m_szText = m_onFixTextChanged(szNewText); 
        else
        {
            m_szText = szNewText;

            Debug.Log("!!!!!!!!!!!!!! " + m_szText);

            if (null != m_onTextChanged)
                m_onTextChanged(this);
        }
        
        SetText();
    }

    protected override void OnResize()
    {
        SetText();
    }

    /// <summary>
    /// Destroys the text texture and material; m_tex is only cleared.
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
