/*
 * Keeps a map from names to integer version numbers plus one primary version, stored as text: the
 * primary number, the entry count, then one "name,version" line per entry. Save and Load use a
 * file in the persistent data folder or a custom folder; LoadFromURL fetches the same format over
 * the web and records success for IsLoadFromURLSucceeded. Each load clears the map first, so a
 * failed load leaves it empty or partly filled. GetFirstItem and GetNextItem walk the map through
 * one stored enumerator.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class VersionInfoSet
{
    private int m_iPrimaryVersionNo = 0;

    private bool m_bLoadSucceed = false;

    /// <summary>
    /// GetNextItem needs GetFirstItem to have run since the map last changed, as a dictionary
    /// enumerator throws once its dictionary is modified.
    /// </summary>
    private IEnumerator<KeyValuePair<string, int>> m_pkEnumerator = null;

    private Dictionary<string, int> m_pkVersionDictionary = new Dictionary<string, int>();

    private string m_szCustomPath = string.Empty;

    public VersionInfoSet()
	{
	}

    public void UseCustomPath(string szPath)
    {
        m_szCustomPath = szPath;

        // All trailing slashes are trimmed so Save and Load can join with exactly one; "data//"
        // becomes "data".
        m_szCustomPath = m_szCustomPath.TrimEnd(new char[] { '/' });
    }

    public int GetVersionNo(string szName)
    {
        if (m_pkVersionDictionary.ContainsKey(szName))
        {
            return m_pkVersionDictionary[szName];
        }

        return 0;
    }

    public void SetVersionNo(string szName, int iVersionNo)
    {
        if (m_pkVersionDictionary.ContainsKey(szName))
        {
            m_pkVersionDictionary[szName] = iVersionNo;
        }
        else
        {
            m_pkVersionDictionary.Add(szName, iVersionNo);
        }
    }

    public void IncPrimaryVersion()
    {
        m_iPrimaryVersionNo++;
    }

    public void SetPrimaryVersion(int iVersionNo)
    {
        m_iPrimaryVersionNo = iVersionNo;
    }

    public int GetPrimaryVersion()
    {
        return m_iPrimaryVersionNo;
    }

    /// <summary>
    /// A new name starts at 1, so it reads 0 through GetVersionNo before its first increase and 1
    /// after.
    /// </summary>
    public void IncreaseOrAddVersion(string szName)
    {
        if (m_pkVersionDictionary.ContainsKey(szName))
        {
            m_pkVersionDictionary[szName]++;
        }
        else
        {
            m_pkVersionDictionary.Add(szName, 1);
        }
    }

    public void Save(string szFileName)
    {
        if (string.Empty == szFileName)
        {
            return;
        }

        string fileFullPath = Application.persistentDataPath;

        if (string.Empty != m_szCustomPath)
        {
            fileFullPath = m_szCustomPath;
        }

        // Custom folder "data" and file "ver.txt" give "data/ver.txt".
        fileFullPath += "/" + szFileName;

        string szoutput = string.Empty;
        int iCount = 0;

        foreach (KeyValuePair<string, int> pair in m_pkVersionDictionary)
        {
            szoutput += pair.Key + "," + pair.Value.ToString() + "\n";
            iCount++;
        }

        // With primary 4 and entries a=2 and b=5 the text is "4\n2\na,2\nb,5\n"; entry order
        // follows the dictionary's enumeration, and write errors are only logged.
        szoutput = m_iPrimaryVersionNo + "\n" + iCount.ToString() + "\n" + szoutput;

        try
        {
            using (FileStream fileStream = new FileStream(fileFullPath, FileMode.Create))
            {
                Byte[] info = new UTF8Encoding(true).GetBytes(szoutput);
                fileStream.Write(info, 0, info.Length);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public bool Load(string szFileName)
    {
        bool bRet = false;

        if (string.Empty == szFileName)
        {
            return bRet;
        }

        // Cleared before reading, so a missing file leaves an empty map while the primary number
        // keeps its old value.
        m_pkVersionDictionary.Clear();

        string fileFullPath = Application.persistentDataPath;

        if (string.Empty != m_szCustomPath)
        {
            fileFullPath = m_szCustomPath;
        }

        fileFullPath += "/" + szFileName;

        int iBytesReaded = 0;

        byte[] bytes = FileLoader.Read(fileFullPath, ref iBytesReaded);

        // Only a read that returned every byte of the file is parsed.
        if (0 != iBytesReaded)
        {
            bRet = LoadFromByteArray(bytes);
        }

        return bRet;
    }

    public IEnumerator LoadFromURL(string szURL)
    {
        m_pkVersionDictionary.Clear();
        m_bLoadSucceed = false;

        // Appends the current local time in sortable format as a query string, so a request made
        // in a later second uses a different URL.
        szURL += "?" + DateTime.Now.ToString("s");

        WWW www = new WWW(szURL);
        yield return www;

        if (Util.WWWError(www))
        {
            Debug.Log("www error");
            yield break;
        }

        // The flag is reset at the start of each load and set only when the whole list is read.
        m_bLoadSucceed = LoadFromByteArray(www.bytes);
    }

    public bool IsLoadFromURLSucceeded()
    {
        return m_bLoadSucceed;
    }

    public int GetCount()
    {
        return m_pkVersionDictionary.Count;
    }

    public string GetFirstItem(ref int iOutVersionNo)
    {
        string szOutKey = string.Empty;

        m_pkEnumerator = m_pkVersionDictionary.GetEnumerator();

        // At the end, and on an empty map, the key is empty and the version 0.
        if (!m_pkEnumerator.MoveNext())
        {
            iOutVersionNo = 0;
        }
        else
        {
            iOutVersionNo = m_pkEnumerator.Current.Value;
            szOutKey = m_pkEnumerator.Current.Key;
        }

        return szOutKey;
    }

    public string GetNextItem(ref int iOutVersionNo)
    {
        string szOutKey = string.Empty;

        if (!m_pkEnumerator.MoveNext())
        {
            iOutVersionNo = 0;
        }
        else
        {
            iOutVersionNo = m_pkEnumerator.Current.Value;
            szOutKey = m_pkEnumerator.Current.Key;
        }

        return szOutKey;
    }

    /// <summary>
    /// False when the text holds fewer lines than its header and count call for, or an entry line
    /// is cut short.
    /// </summary>
    private bool LoadFromByteArray(byte[] arBytes)
    {
        String szContext = new UTF8Encoding().GetString(arBytes);

        char[] newLine = { '\n' };
        string[] szLines = szContext.Split(newLine, StringSplitOptions.RemoveEmptyEntries);

        // The header needs two lines; a list shorter than its count stops at its last line.
        if (szLines.Length > 1)
        {
            // A header or version that is not a decimal integer makes Convert.ToInt32 throw rather
            // than return false, and a repeated name throws from Dictionary.Add.
            m_iPrimaryVersionNo = System.Convert.ToInt32(szLines[0], 10);
            int iPartCount = System.Convert.ToInt32(szLines[1], 10);
            char[] delimiter = { ',' };
            // Entry lines run from index 2 to count+1; empty lines, such as the one after the
            // trailing newline written by Save, are dropped by the split.
            for (int i = 2; i <= iPartCount + 1 && i < szLines.Length; i++)
            {
                string[] szParts = szLines[i].Split(delimiter);
                // A line cut short, with no comma or no number after it, fails the load.
                if (szParts.Length < 2 || 0 == szParts[1].Length)
                {
                    return false;
                }
                m_pkVersionDictionary.Add(szParts[0], System.Convert.ToInt32(szParts[1], 10));
            }
            return szLines.Length >= iPartCount + 2;
        }
        return false;
    }
}
