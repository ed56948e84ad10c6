/*
 * Keeps one bike's calibration as thirteen newline-separated integers in a file named from the
 * bike ID. Save writes steering min and max, left brake min and max, the eight button IDs and
 * finally steering mid, then reloads the file; Load parses the same order back into the fields.
 */
using UnityEngine;
using System.IO;

public class BikeCalibratePersist
{

	public int m_iMinSteering				= 0;
	public int m_iMaxSteering				= 0;
	public int m_iMidSteering				= 0;
	public int m_iMinLeftBreak				= 0;
	public int m_iMaxLeftBreak				= 0;
	public int m_iBtnLUpID					= 0;
	public int m_iBtnLLeftID				= 0;
	public int m_iBtnLRightID				= 0;
	public int m_iBtnLDownID				= 0;
	public int m_iBtnRUpID					= 0;
	public int m_iBtnRLeftID				= 0;
	public int m_iBtnRRightID				= 0;
	public int m_iBtnRDownID				= 0;

	public void Save(string szBikeID)
	{
		Debug.Log("----------- save ------------");

		string szRealPath					= GetPersistFilePath(szBikeID);
		
		string szSaveString					= m_iMinSteering + "\n" +
													m_iMaxSteering + "\n" +
													m_iMinLeftBreak + "\n" +
													m_iMaxLeftBreak + "\n" +
													m_iBtnLUpID + "\n" +
													m_iBtnLLeftID + "\n" +
													m_iBtnLRightID + "\n" +
													m_iBtnLDownID + "\n" +
													m_iBtnRUpID + "\n" +
													m_iBtnRLeftID + "\n" +
													m_iBtnRRightID + "\n" +
													m_iBtnRDownID + "\n" +
													m_iMidSteering;
		
		try
		{
			Debug.Log( "Write calibration data to file : " + szSaveString ) ;
			// IO failures are caught and only logged, so callers cannot tell that a save failed.
			File.WriteAllText(szRealPath, szSaveString);

			// Reloading makes the fields exactly what a later Load will read.
			Load(szBikeID);
		}
		catch (System.Exception e)
		{
			Debug.Log("Write calibration data failed, Exception: " + e.Message);
		}
		
	}

	public bool Load(string szBikeID)
	{
		string szRealPath					= GetPersistFilePath(szBikeID);
		
		// See if the file exists
		FileInfo pkFileInfo					= new FileInfo(szRealPath);
		if ( !pkFileInfo.Exists )
		{
			
			Debug.Log("Found no calibration data : " + szRealPath);
			return false;
		}

		bool bLoadResult					= false;

		Debug.Log("----------- load ------------");
		
		try
		{

			string szFileContents			= File.ReadAllText(szRealPath);
			string [] szLine				= szFileContents.Split('\n');

			Debug.Log(szFileContents);
			
			// Needs at least 13 entries; Save writes exactly 13 with no trailing newline, and any
			// extra entries are ignored.
			if (szLine.Length > 12)
			{
				// A bad line jumps to the catch with earlier fields already overwritten, and false
				// is returned.
				m_iMinSteering				= int.Parse(szLine[0]);
				m_iMaxSteering				= int.Parse(szLine[1]);
				m_iMinLeftBreak				= int.Parse(szLine[2]);
				m_iMaxLeftBreak				= int.Parse(szLine[3]);
				m_iBtnLUpID					= int.Parse(szLine[4]);
				m_iBtnLLeftID 				= int.Parse(szLine[5]);
				m_iBtnLRightID				= int.Parse(szLine[6]);
				m_iBtnLDownID				= int.Parse(szLine[7]);
				m_iBtnRUpID					= int.Parse(szLine[8]);
				m_iBtnRLeftID				= int.Parse(szLine[9]);
				m_iBtnRRightID				= int.Parse(szLine[10]);
				m_iBtnRDownID				= int.Parse(szLine[11]);
				m_iMidSteering				= int.Parse(szLine[12]);
				bLoadResult					= true;
			}

		}
		catch (System.Exception e)
		{
			Debug.Log("Load calibration data failed: " + szRealPath + ", Exception: " + e.Message);
			
		}

		return bLoadResult;
	}

	public string GetPersistFilePath(string szBikeID)
	{
		// No separator is added, so for persistent path P and bike ID 7 the path is P immediately
		// followed by cali7.dat.
		return Application.persistentDataPath + "cali" + szBikeID + ".dat";
	}

}
