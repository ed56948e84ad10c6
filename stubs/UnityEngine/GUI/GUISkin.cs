// Stand-in for UnityEngine.GUISkin (engine not available here): the built-in styles plus the
// custom styles a placeholder skin names, found by name ignoring case.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUISkin : Object
	{
		static readonly string[] s_arBuiltIn = { "box", "button", "label", "textField", "window", "horizontalSlider", "horizontalSliderThumb", "scrollView" };
		static GUISkin s_default;

		Dictionary<string, GUIStyle> m_dStyles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUISkin()
		{
			foreach (string szStyle in s_arBuiltIn)
			{
				m_dStyles[szStyle] = new GUIStyle(szStyle);
			}
		}

		internal static GUISkin Default
		{
			get
			{
				if (s_default == null)
				{
					s_default = new GUISkin();
					s_default.name = "GameSkin";
				}
				return s_default;
			}
		}

		/// <summary>A skin for the placeholder reader: the built-in styles and one empty style per
		/// name.</summary>
		internal static GUISkin FromStyleNames(string name, string[] styles)
		{
			GUISkin skin = new GUISkin();
			skin.name = name;
			foreach (string szStyle in styles)
			{
				skin.m_dStyles[szStyle] = new GUIStyle(szStyle);
			}
			return skin;
		}

		public GUIStyle window
		{
			get { return m_dStyles["window"]; }
		}

		/// <summary>The named style, or null.</summary>
		public GUIStyle FindStyle(string styleName)
		{
			GUIStyle style;
			m_dStyles.TryGetValue(styleName, out style);
			return style;
		}

		/// <summary>The named style; a missing one logs a warning and gives an empty style.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle style = FindStyle(styleName);
			if (style != null)
			{
				return style;
			}
			Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + (Event.current != null ? Event.current.type.ToString() : string.Empty));
			return new GUIStyle();
		}
	}
}
