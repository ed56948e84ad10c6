// Stand-in for UnityEngine.PlayerPrefs (the engine is not available here): keys kept in the file
// PlayerPrefs.txt under Application.persistentDataPath, written at every change.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> s_dValues;
		private static string s_szLoadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (s_dValues == null || s_szLoadedFrom != FilePath)
				{
					s_szLoadedFrom = FilePath;
					s_dValues = new Dictionary<string, string>();
					if (File.Exists(s_szLoadedFrom))
					{
						foreach (string szLine in File.ReadAllLines(s_szLoadedFrom))
						{
							int iTab = szLine.IndexOf('\t');
							if (iTab > 0)
							{
								s_dValues[szLine.Substring(0, iTab)] = szLine.Substring(iTab + 1).Replace("\\n", "\n");
							}
						}
					}
				}
				return s_dValues;
			}
		}

		internal static void Reload()
		{
			s_dValues = null;
		}

		public static void Save()
		{
			List<string> lLines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				lLines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
			}
			File.WriteAllLines(FilePath, lLines);
		}

		public static bool HasKey(string szKey)
		{
			return Values.ContainsKey(szKey);
		}

		public static void DeleteKey(string szKey)
		{
			if (Values.Remove(szKey))
			{
				Save();
			}
		}

		public static int GetInt(string szKey, int iDefault = 0)
		{
			string szValue;
			int iValue;
			// Values are stored untyped as text, so a key saved by SetString as "12" reads back
			// here as 12, while Unity keeps each key's type and returns the default on a mismatch.
			return Values.TryGetValue(szKey, out szValue) && int.TryParse(szValue, out iValue) ? iValue : iDefault;
		}

		public static void SetInt(string szKey, int iValue)
		{
			Values[szKey] = iValue.ToString();
			Save();
		}

		public static string GetString(string szKey, string szDefault = "")
		{
			string szValue;
			return Values.TryGetValue(szKey, out szValue) ? szValue : szDefault;
		}

		public static void SetString(string szKey, string szValue)
		{
			Values[szKey] = szValue ?? string.Empty;
			Save();
		}
	}
}
