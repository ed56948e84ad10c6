/*
 * Draws a profile panel for a car or a skill: a background, a name label, a text label and a
 * photo, placed by the PART_PROFILE layout data. Both constructors build the same widgets, fill in
 * the name, and ask the loader for the image. The photo is drawn only after the loader's callback
 * stores the texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIPartProfile
{
	GUIUtilLabel m_lBG;
	GUIUtilLabel m_lText;
	GUIUtilLabel m_lName;
	Rect m_rPhoto;
	Texture2D m_tex = null;

	public GUIPartProfile(TextureLoader loader, CCar car)
	{
		Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.PART_PROFILE);
		
		m_lBG = new GUIUtilLabel(dData["leftBg"], loader);
		m_lName = new GUIUtilLabel(dData["weaponName"], loader);

		m_rPhoto = dData["carPhoto"].rect;
		m_lText = new GUIUtilLabel(dData["weaponText"], loader);

		// With a null car or skill, the name stays empty and no texture is requested.
		if (car != null)
		{
			m_lName.Text = car.Name;
			loader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, car.TexUIID, SetTexture, 0);
		}
	}

	public GUIPartProfile(TextureLoader loader, SkillData skill)
	{
		Dictionary<string, GUIData> dData = GUIManager.GetData(eGUIName.PART_PROFILE);
		
		m_lBG = new GUIUtilLabel(dData["leftBg"], loader);
		m_lName = new GUIUtilLabel(dData["weaponName"], loader);

		m_rPhoto = dData["carPhoto"].rect;
		m_lText = new GUIUtilLabel(dData["weaponText"], loader);

		if (skill != null)
		{
			m_lName.Text = skill.szName;
			loader.CoroutineGetTexture(eResourceType.GUI_TEXTURE, skill.szUIImg, SetTexture, 0);
		}
	}

	/// <summary>
	/// Loader callback; the index is ignored and the latest texture wins.
	/// </summary>
	private void SetTexture(Texture2D tex, int iIndex)
	{
		m_tex = tex;
	}

	public void Draw()
	{
		m_lBG.Draw();

		m_lName.Draw();
		
		if (null != m_tex)
		{
			GUI.DrawTexture(m_rPhoto, m_tex);
		}
		
		m_lText.Draw();
	}

	public void DestroyUtil()
	{
		m_lBG.DestroyUtil();
		m_lText.DestroyUtil();
		m_lName.DestroyUtil();
		m_tex = null;
	}
}
