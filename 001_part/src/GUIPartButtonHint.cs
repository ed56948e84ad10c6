/*
 * Lays out a centered row of controller button hints from the BTN_HINT layout data, each slot
 * pairing a button graphic with an optional text label and a click callback. Slots are indexed by
 * eBikeButton value. SetKey and SetUpDown fill slots and set each slot's draw flag. Init measures
 * the flagged slots, assigns X positions and wires clicks, and Draw renders the background and the
 * flagged slots. Init must run after the Set calls, because it is what gives buttons their
 * positions and click handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIPartButtonHint
{
    public delegate void OnHit();
    // 0 back
    // 1 f1
    // 2 f2
    // 3 f3
    // 4 f4
    // 5 R_LEFT
    // 6 upDown
    // 7 R_UP
    // 8 R_RIGHT
    // 9 A
    // 10 B
    // 11 X
    // 12 Y
    private static string[] m_arszUIName = new string[]{string.Empty,   string.Empty,  string.Empty,   string.Empty, string.Empty, 
                                                        "l",     "stem",  "stem2",      "r",       "a",     "b",       "x",     "o"};

    // 0 back
    // 1 f1
    // 2 f2
    // 3 f3
    // 4 f4
    // 5 R_LEFT
    // 6 upDown
    // 7 R_UP
    // 8 R_RIGHT
    // 9 A
    // 10 B
    // 11 X
    // 12 Y
    private static string[] m_arszUITextName = new string[]{string.Empty,   string.Empty,  string.Empty,   string.Empty, string.Empty, 
                                                            "text",  "text",  string.Empty,   "text",    "text",  "text",    "text",  "text"};

    /// <summary>
    /// Per-slot flags that decide whether Init lays out the slot and Draw renders it.
    /// </summary>
    private bool[] m_arbIsDraw;
    private OnHit[] m_arOnHitBtn;
    private GUIUtilButton[] m_arBtn;
    private GUIUtilLabel[] m_arlText;
    private GUIUtilLabel m_lBg;

    /// <summary>
    /// Starts with all 13 slots empty and builds only the background from the "bg" layout entry;
    /// GUIManager.LoadUI must already have filled the layout data.
    /// </summary>
    public GUIPartButtonHint(TextureLoader loader)
    {
        int iLength = 13;

        // init array
        m_arOnHitBtn = new OnHit[iLength];
        m_arBtn = new GUIUtilButton[iLength];
        m_arlText = new GUIUtilLabel[iLength];
        m_arbIsDraw = new bool[iLength];

        for (int i = 0; i < iLength; i++)
        {
            m_arOnHitBtn[i] = null;
            m_arBtn[i] = null;
            m_arlText[i] = null;
            m_arbIsDraw[i] = false;
        }

        // set bg
        Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.BTN_HINT);
        m_lBg = new GUIUtilLabel(dData["bg"], loader);
    }

    /// <summary>
    /// Uses slots 6 and 7 as a pair: onUP goes to slot 6 and onDown to slot 7. Both buttons need
    /// their layout entries, because the indexer is used without a check, and only slot 6 gets a
    /// label.
    /// </summary>
    public void SetUpDown(TextureLoader loader, string szStem, OnHit onUP, OnHit onDown)
    {
        int iUp = 6;
        int iDown = 7;

        m_arOnHitBtn[iUp] = onUP;
        m_arOnHitBtn[iDown] = onDown;
        
        Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.BTN_HINT);
        m_arBtn[iUp] = new GUIUtilButton(dData[m_arszUIName[iUp]], loader, true);
        m_arBtn[iDown] = new GUIUtilButton(dData[m_arszUIName[iDown]], loader, true);

        m_arlText[iUp] = new GUIUtilLabel(dData[m_arszUITextName[iUp]], loader);
        m_arlText[iUp].Text = szStem;
        m_arlText[iDown] = null;

        // The pair is drawn only with non-empty stem text, and slot 7 copies slot 6's flag so the
        // two arrows are shown or hidden together.
        m_arbIsDraw[iUp] = (m_arBtn[iUp] != null)
                        && (m_arBtn[iDown] != null)
                        && (szStem != null)
                        && (szStem.Length > 0);

        m_arbIsDraw[iDown] = m_arbIsDraw[iUp];
    }

    public void SetKey(eBikeButton eName, TextureLoader loader, string szText, OnHit onHit)
    {
        // The enum's integer value is the slot index. Button and label are created only when the
        // layout has an entry for them; otherwise objects from an earlier call stay.
        int iNum = (int)eName;
        m_arOnHitBtn[iNum] = onHit;

        Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.BTN_HINT);
        if (dData.ContainsKey(m_arszUIName[iNum]))
        {
            m_arBtn[iNum] = new GUIUtilButton(dData[m_arszUIName[iNum]],
                                              loader,
                                             true);
        }
        
        if (dData.ContainsKey(m_arszUITextName[iNum]))
        {
            m_arlText[iNum] = new GUIUtilLabel(dData[m_arszUITextName[iNum]],
                                               loader);
            m_arlText[iNum].Text = szText;
        }
        
        // Drawing needs a button and non-empty text, but not a label.
        m_arbIsDraw[iNum] = (null != m_arBtn[iNum])
                            && (null != szText)
                            && (0 < szText.Length);
    }

    /// <summary>
    /// Changes label text in place and, unlike SetKey, also needs a label to draw; positions stay
    /// as the last Init left them.
    /// </summary>
    public void UpdateKeyString(eBikeButton eName, string szText)
    {
        int i = (int)eName;
        
        if (null != m_arlText[i]) m_arlText[i].Text = szText;
        m_arbIsDraw[i] = (null != m_arBtn[i])
                         && (null != m_arlText[i])
                         && (null != szText)
                         && (0 < szText.Length);
    }

    public void Init()
    {
        // 計算總長度
        float fWidth = 0.0f;
        // Each label is followed by a gap of 1% of the screen width.
        float fSpace = Screen.width * 0.01f;
        for (int i = 0; i < 13; i++)
        {
            if (m_arbIsDraw[i])
            {
                if (null != m_arBtn[i])
                {
                    fWidth += m_arBtn[i].Width;
                }

                if (null != m_arlText[i])
                {
                    fWidth += m_arlText[i].TextWidth + fSpace;
                }
            }
        }

        // start to draw
        float fStartX = 0.5f * (Screen.width - fWidth);

        int iUpDown = 6;
        int iStem = 7;

        // Places the up/down pair first: slot 6's button, slot 7's button, then slot 6's label, so
        // the stem text follows both arrows.
        if (m_arbIsDraw[iUpDown])
        {
            if (null != m_arBtn[iUpDown])
            {
                m_arBtn[iUpDown].Name = iUpDown.ToString();
                m_arBtn[iUpDown].X = fStartX;
                m_arBtn[iUpDown].SetOnClick(OnBtnClick, eSoundID.CLICK);
                fStartX += m_arBtn[iUpDown].Width;
            }
            
            if (null != m_arBtn[iStem])
            {
                m_arBtn[iStem].Name = iStem.ToString();
                m_arBtn[iStem].X = fStartX;
                m_arBtn[iStem].SetOnClick(OnBtnClick, eSoundID.CLICK);
                fStartX += m_arBtn[iStem].Width;
            }
            
            if (null != m_arlText[iUpDown])
            {
                m_arlText[iUpDown].X = fStartX;
                fWidth += m_arlText[iUpDown].TextWidth + fSpace;
                fStartX += m_arlText[iUpDown].TextWidth + fSpace;
            }
        }

        // The remaining slots follow in index order, skipping the pair already placed.
        for (int i = 0; i < 13; i++)
        {
            if (i == iUpDown) continue;
            if (i == iStem) continue;

            if (m_arbIsDraw[i])
            {
                if (null != m_arBtn[i])
                {
                    // The slot index stored as the button name is what OnBtnClick parses to find
                    // the callback.
                    m_arBtn[i].Name = i.ToString();
                    m_arBtn[i].SetOnClick(OnBtnClick, eSoundID.CLICK);
                    m_arBtn[i].X = fStartX;
                    fStartX += m_arBtn[i].Width;
                }

                if (null != m_arlText[i])
                {
                    m_arlText[i].X = fStartX;
                    fWidth += m_arlText[i].TextWidth + fSpace;
                    fStartX += m_arlText[i].TextWidth + fSpace;
                }
            }
        }
    }

    /// <summary>
    /// Turns the clicked button's name back into a slot index and calls that slot's callback if one
    /// is set.
    /// </summary>
    private void OnBtnClick(EventArgs e)
    {
        int iNum = -1;
        
        int.TryParse(e.szUtilName, out iNum);
        if (iNum >= 0 && null != m_arOnHitBtn[iNum])
        {
            m_arOnHitBtn[iNum]();
        }
    }

    /// <summary>
    /// Draws at the X positions from the last Init.
    /// </summary>
    public void Draw()
    {
        if (null != m_lBg)
        {
            m_lBg.Draw();
        }

        for (int i = 0; i < m_arBtn.Length; i++)
        {
            if (m_arbIsDraw[i])
            {
                if (null != m_arBtn[i]) m_arBtn[i].Draw();
                if (null != m_arlText[i]) m_arlText[i].Draw();
            }
        }
    }

    /// <summary>
    /// Destroys every created button and label and nulls the arrays, so the part must not be drawn
    /// or laid out again.
    /// </summary>
    public void DestroyUtil()
    {
        if (null != m_lBg)
        {
            m_lBg.DestroyUtil();
        }

        if (null != m_arBtn)
        {
            for (int i = 0; i < m_arBtn.Length; i++)
            {
                if (null != m_arBtn[i])
                {
                    m_arBtn[i].DestroyUtil();
                }
            }
            m_arBtn = null;
        }

        if (null != m_arlText)
        {
            for (int i = 0; i < m_arlText.Length; i++)
            {
                if (null != m_arlText[i])
                {
                    m_arlText[i].DestroyUtil();
                }
            }
            m_arlText = null;
        }
    }
}
