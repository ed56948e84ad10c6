using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The weapons of the car table (bikeBundles/carData.txt) by eWeaponType value, listed in table
/// order, and the largest figures among them, which the garage bars are scaled against.
/// </summary>
public class CarManager : MonoBehaviour
{
	private Dictionary<int, CCar>	m_dCars			= new Dictionary<int, CCar>();
	private List<int>				m_listCarKeys	= new List<int>();

	private int		m_iGameMaxDamage			= 0;
	private int		m_iGameMaxBullet			= 0;
	private float	m_fGameMaxFillRate			= 0f;
	private float	m_fGameMaxFiringRate		= 0f;
	private float	m_fGameMaxFiringDistance	= 0f;

	public IEnumerator Init()
	{
		yield return StartCoroutine(loadCarData());
	}

	//讀取武器資訊
	IEnumerator loadCarData()
	{
		string szWWWPath = WWWManager.getWWWLoadingPath(eResourceType.BIKE, "carData", eAssetType.TEXT);

		WWW www = new WWW(szWWWPath);

		Debug.Log("[CarManager] loading carData path = " + szWWWPath);

		while (!www.isDone)
		{
			yield return false;
		}

		if (null != www.error)
		{
			Debug.LogWarning("[CarManager] loading carData error = " + www.error);
			yield break;
		}

		string szContext = www.text;

		if (null == szContext || 0 == szContext.Length)
		{
			Debug.Log("[CarManager] loaded carData text empty " + szContext);
			yield break;
		}

		string[] szLines = szContext.Split('\n');

		foreach (string szLine in szLines)
		{
			//ID  名稱  說明  圖片  解鎖說明  解鎖分數  價格  HP  射速  射程
			//0   1     2     3     4         5         6     7   8     9
			//攻擊  攻擊上限  子彈  子彈上限  裝填  裝填上限  升級次數  升級價格
			//10    11        12    13        14    15        16        17
			string[] szSplit = szLine.Replace("\r", string.Empty).Split('\t');

			// The byte order mark is dropped; rows whose first field is no number, like the
			// header and the empty last line, are skipped.
			int iID;
			if (!int.TryParse(szSplit[0].TrimStart((char)65279), out iID))
			{
				continue;
			}

			if (18 > szSplit.Length)
			{
				Debug.LogError("[CarManager] parse carData error, length " + szSplit.Length + " " + szLine);
				continue;
			}

			// Written back without the mark for CCar to parse.
			szSplit[0] = iID.ToString();

			try
			{
				CCar car = new CCar(szSplit, iID == GetMainCarKey());

				// A repeated ID throws here and drops that row only.
				m_dCars.Add(iID, car);
				m_listCarKeys.Add(iID);

				m_iGameMaxDamage			= System.Math.Max(m_iGameMaxDamage, car.DamageMax);
				m_iGameMaxBullet			= System.Math.Max(m_iGameMaxBullet, car.BulletMax);
				m_fGameMaxFillRate			= System.Math.Max(m_fGameMaxFillRate, car.FillRateMax);
				m_fGameMaxFiringRate		= System.Math.Max(m_fGameMaxFiringRate, car.FiringRate);
				m_fGameMaxFiringDistance	= System.Math.Max(m_fGameMaxFiringDistance, car.FiringDistance);
			}
			catch (System.Exception e)
			{
				Debug.LogError("[CarManager] parse car error " + e.Message + " " + szLine);
			}
		}
	}

	/// <summary>
	/// Null for a key not in the table.
	/// </summary>
	public CCar GetCar(int iKey)
	{
		if (m_dCars.ContainsKey(iKey))
		{
			return m_dCars[iKey];
		}

		return null;
	}

	public int[] GetCarKeys()
	{
		return m_listCarKeys.ToArray();
	}

	/// <summary>
	/// The weapon of the first slot, which a level starts with (Player.SetWeaponType(0)); it is
	/// owned from the start.
	/// </summary>
	public int GetMainCarKey()
	{
		return (int)Main.m_areWeapons[0];
	}

	public int GameMaxDamage
	{
		get { return m_iGameMaxDamage; }
	}

	public int GameMaxBullet
	{
		get { return m_iGameMaxBullet; }
	}

	public float GameMaxFillRate
	{
		get { return m_fGameMaxFillRate; }
	}

	public float GameMaxFiringRate
	{
		get { return m_fGameMaxFiringRate; }
	}

	public float GameMaxFiringDistance
	{
		get { return m_fGameMaxFiringDistance; }
	}

	/// <summary>
	/// Every car back to no upgrades, and only the main one owned.
	/// </summary>
	public void ResetData()
	{
		foreach (CCar car in m_dCars.Values)
		{
			car.ResetData();
		}
	}
}
