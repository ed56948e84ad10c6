/*
 * Maps a value to a colour by blending linearly between neighbouring entries of m_listColor, whose
 * breakpoints sit at the same indices in m_fListPercent. SetPercent stores the blend for the Color
 * property, and GetColor stores and returns it. Start seeds the colour with the first list entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ColorSetter : MonoBehaviour {
	public List<Color> m_listColor;
	public List<Single> m_fListPercent;
	[SerializeField]
	protected Color m_color;
	
	// Use this for initialization
	protected virtual void Start () {
		m_color = m_listColor[0];
	}
	
	public virtual void SetPercent ( float value ) {
		if (m_fListPercent.Count == 0) {
			return;		
		}
		// The search stops at the first segment whose upper breakpoint is at least value, and
		// falls through to the last segment. For example, with breakpoints 0, 50 and 100, value 75
		// gives i = 2 and fLerp = 0.5.
		int i = 1;
		for (;i < m_fListPercent.Count - 1; i ++) {
			if (value <= m_fListPercent[i]) {
				break;		
			}		
		}
		float fLerp = (value - m_fListPercent[i-1]) / (m_fListPercent[i] - m_fListPercent[i-1]);
		m_color = Color.Lerp ( m_listColor[i - 1], m_listColor[i], fLerp );
	}

	public Color Color{
		get{
			return m_color;
		}
	}

	public Color GetColor ( float value ){
		if (m_fListPercent.Count == 0) {
			return m_color;		
		}
		int i = 1;
		for (;i < m_fListPercent.Count - 1; i ++) {
			if (value <= m_fListPercent[i]) {
				break;		
			}		
		}
		float fLerp = (value - m_fListPercent[i-1]) / (m_fListPercent[i] - m_fListPercent[i-1]);
		m_color = Color.Lerp ( m_listColor[i - 1], m_listColor[i], fLerp );
		return m_color;
	}
}
