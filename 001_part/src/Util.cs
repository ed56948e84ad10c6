/*
 * Small file and web helpers: FileLoader reads a whole file into a byte array and reports the byte
 * count only when every byte arrived, and Util flags failed web requests and does string work on
 * paths.
 */
using System;

using UnityEngine;

using System.IO;
using System.Text;


public class FileLoader
{
    /// <summary>
    /// Sets iBytesReaded to the file length only on a complete read; an empty file gives null and
    /// 0, and an exception is logged and gives 0 while the returned array may still hold partial
    /// data, so callers test the count, not the array.
    /// </summary>
    public static byte[] Read(string szFilePath, ref int iBytesReaded)
    {
        iBytesReaded = 0;

        int iReadCount = 0;
        byte[] arData = null;

        try
        {
            using (System.IO.FileStream fileStream = new System.IO.FileStream(szFilePath, System.IO.FileMode.Open))
            {
                int iFileSize = (int)fileStream.Length;
                iReadCount = iFileSize;

                if (0 < iFileSize)
                {
                    arData = new byte[iFileSize];
                    while (0 < iFileSize)
                    {
                        // Reads into the rest of the buffer, so a short read continues where the
                        // last one stopped.
                        int iBytesRead = fileStream.Read(arData, iBytesReaded, iFileSize);
                        if (0 == iBytesRead)
                        {
                            break;
                        }
                        iBytesReaded += iBytesRead;
                        iFileSize -= iBytesRead;
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
            iBytesReaded = 0;
        }

        if (iReadCount != iBytesReaded)
        {
            iBytesReaded = 0;
        }

        return arData;
    }
}
public class Util
{
    public static bool WWWError( WWW www )
    {
        if( null == www )
            return true ;
        if( www.error != null )
        {
            return true ;
        }

        string szData = System.Text.Encoding.Default.GetString(www.bytes);
        if (szData.Contains("404 Not Found"))
        {

            return true;
        }

        return false ;
    }

    /// <summary>
    /// "a/b/" gives "b" through the empty last segment, "a/b.txt" gives "b.txt", and "" gives an
    /// empty string.
    /// </summary>
    public static string ExtractFolderName(string szPath)
    {
        string[] szSplitter = szPath.Split(new char[] { '/', '\\' });
        if (string.Empty != szSplitter[szSplitter.Length - 1])
        {
            return szSplitter[szSplitter.Length - 1];
        }
        else if (szSplitter.Length - 2 >= 0)
        {
            return szSplitter[szSplitter.Length - 2];
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// "a.b.txt" with "bytes" gives "a.b.bytes"; a path with no dot comes back unchanged.
    /// </summary>
    public static string ChangeFileExtName(string szPath, string szExtName)
    {
        string[] szSplitter = szPath.Split(new char[] { '.' });
        int iLength = szSplitter.Length;
        if (iLength < 2)
        {
            return szPath;
        }

        string szNewFileName = szSplitter[0];
        for (int i = 1; i < iLength - 1; i++)
        {
            szNewFileName += '.' + szSplitter[i];
        }

        szNewFileName += '.' + szExtName;

        return szNewFileName;
    }
}
