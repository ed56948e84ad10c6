/*
 * Shows a masked text input. A button over the rect opens a secure touch-screen keyboard, and the
 * value is drawn as a row of asterisks of the same length. Draw polls the open keyboard each
 * frame; once it is inactive or done, its text is taken and the reference dropped. A changed value
 * goes through getKeyboardInput, which either lets m_onFixTextChanged rewrite it or stores it and
 * raises m_onTextChanged, then re-renders through SetText. Resizing re-renders too, since the text
 * texture size depends on the rect.
 */
using UnityEngine;

public class GUIUtilPasswordField : GUIUtil
{
    public delegate void OnTextChanged(GUIUtilPasswordField text);
    protected OnTextChanged m_onTextChanged;

    public delegate string OnFixTextChanged(string tmp);
    /// <summary>
    /// When set, its return value replaces the typed text and m_onTextChanged is not raised.
    /// </summary>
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
            // Null or empty text drops the old rendered texture.
            SetText();
        }
    }
    //****************************************************************
    //
    //  public:
    //
    //****************************************************************
    public GUIUtilPasswordField(GUIData data, TextureLoader loader, OnTextChanged onChange = default(OnTextChanged), OnFixTextChanged onFixChange = default(OnFixTextChanged), int maxCount = 30, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default)
    {
        m_iMaxCount = maxCount; 
        m_onTextChanged = onChange;
        m_onFixTextChanged = onFixChange;
        m_eTouchKeyboardType = type;

        Init(data, loader);
    }

    /// <summary>
    /// Each call destroys the previous text texture before making a new one, so at most one
    /// rendered texture is held at a time.
    /// </summary>
    public override void SetText()
    {
        if (null == m_szText || m_szText.Length == 0)
        {
            if (null != m_fontTexture)
                m_fontTexture.Destroy();
            return;
        }

        // Only the length is shown: "abc12" renders as "*****".
        string str = new string('*', m_szText.Length);

        if (m_szText.Length > 0)
        {
            if (null != m_fontTexture)
                m_fontTexture.Destroy();
            // The texture fits the rect less 10 pixels each way, clamped at 0: a 200x40 rect gives
            // 190x30, and a 6-pixel-wide rect gives 0.
            m_fontTexture = new SysFontTexture_GUI(m_iFontSize, str, GUIManager.g_szNormalFontName, Color.black, (int)Mathf.Max(0, (m_rect.width - 10)), (int)Mathf.Max(0, (m_rect.height - 10)), true);
            SetTextRect();
        }
        else
        {
            if (null != m_fontTexture)
                m_fontTexture.Destroy();
        }
    }

    public override void UpdateUtil()
    {

    }

    public override void Draw()
    {
        bool bClick = false;

        // copy starts as the current text, so with no finished keyboard the check below finds no
        // change.
        string copy = m_szText;

        if (m_tex)
        {
            GUI.DrawTexture(m_rect, m_tex);
        }

        if (null == m_style)
        {
            {
                if (GUI.Button(m_rect, string.Empty, GUIManager.m_transparentStyle))
                {
                    // Any keyboard still open is closed first, so only one is ever tracked. The
                    // keyboard is secure and without autocorrection, so the password is not shown.
                    if (null != m_keyboard && m_keyboard.active)
                        m_keyboard.active = false;

                    m_keyboard = TouchScreenKeyboard.Open(m_szText, m_eTouchKeyboardType, false, false, true);
                }
            }
        }
        else
        {
            if (GUI.Button(m_rect, string.Empty, m_style))
            {
                if (null != m_keyboard && m_keyboard.active)
                    m_keyboard.active = false;

                m_keyboard = TouchScreenKeyboard.Open(m_szText, m_eTouchKeyboardType, false, false, true);
            }
        }

        if (null != m_keyboard)
        {
            // While the keyboard is open and not done nothing is read. Otherwise its text is taken
            // once, whether it was finished or closed, and the reference is cleared so the next
            // frame does not read it again.
            if (true == m_keyboard.active && false == m_keyboard.done)
            {
            }
            else
            {
                copy = m_keyboard.text;
                m_keyboard = null;
            }
        }
        
        // Only a real change runs the callbacks and re-renders, so closing the keyboard with the
        // same text does nothing.
        if (m_szText != copy)
        {
            getKeyboardInput(copy);
        }


        // The text is drawn after the button so it sits on top of it.
        if (null != m_fontTexture && null != m_fontTexture.Texture)
        {
            GUI.DrawTexture(m_fontTextureRect, m_fontTexture.Texture);
        }

        if (bClick)
        {
            if (null != m_keyboard && m_keyboard.active)
                m_keyboard.active = false;

            m_keyboard = TouchScreenKeyboard.Open(m_szText, m_eTouchKeyboardType, false, false, true);
        }
    }

    /// <summary>
    /// The fix callback takes precedence: if both callbacks are set, only the fixed text is stored
    /// and m_onTextChanged never fires. SetText runs in both cases, so the asterisks follow the
    /// stored length.
    /// </summary>
    protected void getKeyboardInput(string szNewText)
    {
        if (null != m_onFixTextChanged)
            m_szText = m_onFixTextChanged(szNewText);
        else
        {
            m_szText = szNewText;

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
    /// Only the text texture is destroyed, and m_tex is just cleared.
    /// </summary>
    public override void DestroyUtil()
    {
        if (null != m_fontTexture)
        {
            m_fontTexture.Destroy();
        }

        m_tex = null;
    }


    //****************************************************************
    //
    //  private:
    //
    //****************************************************************
}
