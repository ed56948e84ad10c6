using UnityEngine;

/// <summary>
/// One weapon of the car table. Damage, bullets and fill rate rise in even steps from their base
/// to their maximum, one upgrade level at a time. Ownership and levels are kept in PlayerPrefs
/// under "car&lt;ID&gt;Buy" and "car&lt;ID&gt;&lt;attribute&gt;Level".
/// </summary>
public class CCar
{
	public enum eCarAttributeType
	{
		NONE,
		DAMAGE,
		BULLET,
		FILL_RATE,
	}

	private int		m_iID;
	private string	m_szName;
	private string	m_szComment;
	private string	m_szTexUIID;
	private string	m_szUnlockText;
	private int		m_iUnlockScore;
	private int		m_iPrice;

	private int		m_iHP;
	private float	m_fFiringRate;
	private float	m_fFiringDistance;

	private int		m_iDamage;
	private int		m_iDamageMax;
	private int		m_iBullet;
	private int		m_iBulletMax;
	private float	m_fFillRate;
	private float	m_fFillRateMax;

	//升級次數與第一次升級價格
	private int		m_iUpgradeCount;
	private int		m_iUpgradePrice;

	private bool	m_bIsBuy;
	private bool	m_bIsBuyAtStart;

	/// <summary>
	/// Upgrade level of each attribute, indexed by eCarAttributeType; NONE stays 0.
	/// </summary>
	private int[]	m_ariLevel = new int[4];

	/// <summary>
	/// szSplit is one row of the car table (see CarManager); a number that does not parse throws
	/// FormatException.
	/// </summary>
	public CCar(string[] szSplit, bool bIsBuyAtStart)
	{
		m_iID				= int.Parse(szSplit[0]);
		m_szName			= szSplit[1];
		m_szComment			= szSplit[2];
		m_szTexUIID			= szSplit[3];
		m_szUnlockText		= szSplit[4];
		m_iUnlockScore		= int.Parse(szSplit[5]);
		m_iPrice			= int.Parse(szSplit[6]);
		m_iHP				= int.Parse(szSplit[7]);
		m_fFiringRate		= float.Parse(szSplit[8]);
		m_fFiringDistance	= float.Parse(szSplit[9]);
		m_iDamage			= int.Parse(szSplit[10]);
		m_iDamageMax		= int.Parse(szSplit[11]);
		m_iBullet			= int.Parse(szSplit[12]);
		m_iBulletMax		= int.Parse(szSplit[13]);
		m_fFillRate			= float.Parse(szSplit[14]);
		m_fFillRateMax		= float.Parse(szSplit[15]);
		m_iUpgradeCount		= int.Parse(szSplit[16]);
		m_iUpgradePrice		= int.Parse(szSplit[17]);

		m_bIsBuyAtStart		= bIsBuyAtStart;

		//讀取PlayerPrefs的擁有與升級狀態
		if (PlayerPrefs.HasKey("car" + m_iID + "Buy"))
		{
			m_bIsBuy = (1 == PlayerPrefs.GetInt("car" + m_iID + "Buy"));
		}
		else
		{
			m_bIsBuy = m_bIsBuyAtStart;
		}

		for (int i = (int)eCarAttributeType.DAMAGE; i < m_ariLevel.Length; i++)
		{
			string szKey = "car" + m_iID + (eCarAttributeType)i + "Level";
			if (PlayerPrefs.HasKey(szKey))
			{
				m_ariLevel[i] = PlayerPrefs.GetInt(szKey);
			}
		}
	}

	public string Name
	{
		get { return m_szName; }
	}

	public string Comment
	{
		get { return m_szComment; }
	}

	public string TexUIID
	{
		get { return m_szTexUIID; }
	}

	public string UnlockText
	{
		get { return m_szUnlockText; }
	}

	/// <summary>
	/// A round scoring at least this unlocks the car (GUIResult).
	/// </summary>
	public int UnlockScore
	{
		get { return m_iUnlockScore; }
	}

	public bool IsBuy
	{
		get { return m_bIsBuy; }
	}

	public void SetIsBuy(bool bIsBuy)
	{
		m_bIsBuy = bIsBuy;
		PlayerPrefs.SetInt("car" + m_iID + "Buy", m_bIsBuy ? 1 : 0);
	}

	public int HP
	{
		get { return m_iHP; }
	}

	public int Damage
	{
		get { return GetLevelValue(m_iDamage, m_iDamageMax, m_ariLevel[(int)eCarAttributeType.DAMAGE]); }
	}

	public int Bullet
	{
		get { return GetLevelValue(m_iBullet, m_iBulletMax, m_ariLevel[(int)eCarAttributeType.BULLET]); }
	}

	public float FillRate
	{
		get { return GetLevelValue(m_fFillRate, m_fFillRateMax, m_ariLevel[(int)eCarAttributeType.FILL_RATE]); }
	}

	public float FiringRate
	{
		get { return m_fFiringRate; }
	}

	public float FiringDistance
	{
		get { return m_fFiringDistance; }
	}

	public int DamageMax
	{
		get { return m_iDamageMax; }
	}

	public int BulletMax
	{
		get { return m_iBulletMax; }
	}

	public float FillRateMax
	{
		get { return m_fFillRateMax; }
	}

	/// <summary>
	/// False with a price of 0 once the car is owned.
	/// </summary>
	public bool GetBuyCarInfo(out int iPrice)
	{
		if (m_bIsBuy)
		{
			iPrice = 0;
			return false;
		}

		iPrice = m_iPrice;
		return true;
	}

	/// <summary>
	/// fValue is the attribute's value after the next upgrade, and iPrice its cost: the first step
	/// costs the table's upgrade price, the n-th n times that. When fully upgraded it returns false
	/// with the current value and a price of 0.
	/// </summary>
	public bool GetNextUpgradeInfo(eCarAttributeType eAtt, out float fValue, out int iPrice)
	{
		fValue = 0f;
		iPrice = 0;

		if (eCarAttributeType.NONE == eAtt)
		{
			return false;
		}

		int iLevel = m_ariLevel[(int)eAtt];

		if (iLevel >= m_iUpgradeCount)
		{
			fValue = GetValue(eAtt, iLevel);
			return false;
		}

		fValue = GetValue(eAtt, iLevel + 1);
		iPrice = m_iUpgradePrice * (iLevel + 1);
		return true;
	}

	/// <summary>
	/// Raises the attribute one level; false when it is already at the top. Gold is the caller's.
	/// </summary>
	public bool Upgrade(eCarAttributeType eAtt)
	{
		if (eCarAttributeType.NONE == eAtt || m_ariLevel[(int)eAtt] >= m_iUpgradeCount)
		{
			return false;
		}

		SetLevel(eAtt, m_ariLevel[(int)eAtt] + 1);
		return true;
	}

	/// <summary>
	/// Back to the starting state: no upgrades, and owned only if it is owned at the start.
	/// </summary>
	public void ResetData()
	{
		SetLevel(eCarAttributeType.DAMAGE, 0);
		SetLevel(eCarAttributeType.BULLET, 0);
		SetLevel(eCarAttributeType.FILL_RATE, 0);

		SetIsBuy(m_bIsBuyAtStart);
	}

	/// <summary>
	/// The attribute's name from the language file (strings 405 to 407).
	/// </summary>
	public static string GetUpdateTypeString(eCarAttributeType eAtt)
	{
		switch (eAtt)
		{
		case eCarAttributeType.DAMAGE:
			return Language.GetString(405);

		case eCarAttributeType.BULLET:
			return Language.GetString(406);

		case eCarAttributeType.FILL_RATE:
			return Language.GetString(407);
		}

		return string.Empty;
	}

	private void SetLevel(eCarAttributeType eAtt, int iLevel)
	{
		m_ariLevel[(int)eAtt] = iLevel;

		//儲存升級狀態到PlayerPrefs
		PlayerPrefs.SetInt("car" + m_iID + eAtt + "Level", iLevel);
	}

	private float GetValue(eCarAttributeType eAtt, int iLevel)
	{
		switch (eAtt)
		{
		case eCarAttributeType.DAMAGE:
			return GetLevelValue(m_iDamage, m_iDamageMax, iLevel);

		case eCarAttributeType.BULLET:
			return GetLevelValue(m_iBullet, m_iBulletMax, iLevel);

		case eCarAttributeType.FILL_RATE:
			return GetLevelValue(m_fFillRate, m_fFillRateMax, iLevel);
		}

		return 0f;
	}

	/// <summary>
	/// The base at level 0, the maximum at the last level, evenly between; e.g. 20 to 40 in 5
	/// steps gives 28 at level 2. With no upgrade steps it stays at the base.
	/// </summary>
	private int GetLevelValue(int iBase, int iMax, int iLevel)
	{
		if (0 >= m_iUpgradeCount)
		{
			return iBase;
		}

		return iBase + (iMax - iBase) * iLevel / m_iUpgradeCount;
	}

	private float GetLevelValue(float fBase, float fMax, int iLevel)
	{
		if (0 >= m_iUpgradeCount)
		{
			return fBase;
		}

		return fBase + (fMax - fBase) * iLevel / m_iUpgradeCount;
	}
}
