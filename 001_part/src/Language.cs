/*
 * Loads a tab-separated id-to-text table for one language and serves strings by id from a static
 * dictionary. Init must store the language first, because LoadLanguage builds its download path
 * from it; GetString then returns the text, or an empty string for unknown ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Language : MonoBehaviour 
{
	static eLanguageType m_eType = default(eLanguageType);
	static Dictionary<int,string> m_dText = null;
	
	void Start () 
	{
	
	}
	
	public IEnumerator Init(eLanguageType eType)
	{
		m_eType = eType;
		yield return StartCoroutine(LoadLanguage());
		yield return true;
	}

	#region public
	
	public static string GetString(int iID)
	{
		if(m_dText.ContainsKey(iID))
		{
			return m_dText[iID];
		}
		else
			return string.Empty;
	}

	#endregion
	
	public static IEnumerator LoadLanguage()
	{
		// The dictionary is replaced before downloading, so a failed load leaves it empty rather
		// than holding the previous language.
		m_dText = new Dictionary<int, string>();
		string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.LANGUAGE,m_eType.ToString(),eAssetType.TEXT);
		
		WWW www = new WWW(szWWWPath);
		if(www == null) 
		{
			Debug.LogWarning("[Language] null www "+szWWWPath);
			yield break;
		}
		
		while(!www.isDone)
			yield return false;
		if(www.error != null)
		{
			Debug.LogWarning("error = "+www.error);
			Debug.Log(szWWWPath);
			yield break;
		}
		
		string szContext = www.text;
		
		if(szContext == null || szContext.Length == 0)
		{
			yield break;
		}
		
		string[] szLines = szContext.Split('\n');
		
		string[] szSplit = null;
		int iParse = 0;
		foreach(string szLine in szLines)
		{
			// Carriage returns are stripped so Windows line endings do not end up inside the text.
			szSplit = szLine.Replace("\r",string.Empty).Split('\t');
			
			if(szSplit.Length >= 1 && szSplit[0].Length >= 1)
			{
				if(szSplit[0][0] == 65279) //utf8 with bom big-endian
				{
					Debug.Log("utf8 with bom big-endian");
					szSplit[0] = szSplit[0].Remove(0,1);
				}
				
				if(szSplit[0][0] == 65534) //utf8 with bom little-endian
				{
					Debug.Log("utf8 with bom little-endian");
					szSplit[0] = szSplit[0].Remove(0,1);
				}
			}
			
			// Lines without a numeric id or without a text column are ignored.
			if(szSplit.Length > 1 && int.TryParse(szSplit[0], out iParse))
			{
				// Duplicates keep the first text and log both; stored text turns the two
				// characters backslash and n into a real line break.
				if(m_dText.ContainsKey(iParse))
					Debug.LogError("duplicated key "+iParse + " "+ m_dText[iParse] + " " + szSplit[1] );
				else
					m_dText.Add(iParse, szSplit[1].Replace("\\n", "\n"));
			}
		}
		
		yield break;
	}
}
