using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Colour palettes read from text files of m_eResourceType, one Color[] per file in load order.
/// </summary>
public class ColorPlate : MonoBehaviour
{
	protected eResourceType m_eResourceType = eResourceType.AVATAR;
	protected List<Color[]> m_colorList = new List<Color[]>();

	/// <summary>
	/// Coroutine. Reads "&lt;szName&gt;.txt": one colour a line, red, green, blue and an optional
	/// alpha from 0 to 255, separated by tabs or spaces, e.g. "255	224	189". Lines with fewer
	/// than three numbers are skipped. A file that fails to load appends null, so later palettes
	/// keep their index.
	/// </summary>
	protected IEnumerator loadColorFile(string szName)
	{
		string szPath = WWWManager.getWWWLoadingPath(m_eResourceType, szName, eAssetType.TEXT);
		WWW www = new WWW(szPath);

		yield return www;

		if (null != www.error)
		{
			Debug.LogWarning("[ColorPlate] loading " + szPath + " error = " + www.error);
			m_colorList.Add(null);
			yield break;
		}

		List<Color> listColor = new List<Color>();
		string[] szLines = www.text.Split('\n');

		foreach (string szLine in szLines)
		{
			string[] szValues = szLine.Split(new char[] { '\t', ' ', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (szValues.Length < 3)
			{
				continue;
			}

			float[] arfValue = { 0f, 0f, 0f, 255f };
			bool bIsColor = true;
			for (int i = 0; i < szValues.Length && i < arfValue.Length; i++)
			{
				if (!float.TryParse(szValues[i], out arfValue[i]))
				{
					bIsColor = false;
				}
			}

			if (bIsColor)
			{
				listColor.Add(new Color(arfValue[0] / 255f, arfValue[1] / 255f, arfValue[2] / 255f, arfValue[3] / 255f));
			}
		}

		m_colorList.Add(listColor.ToArray());
	}
}
