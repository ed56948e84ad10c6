using UnityEngine;

/// <summary>
/// The player's profile: name, gold, high score, total calories, equipped skill and whether the
/// first level is cleared. Every set writes to PlayerPrefs at once, so the profile lasts across
/// runs; LoadData reads it back.
/// </summary>
public class PlayerDatabase : MonoBehaviour
{
	const string m_cszNameKey		= "playerName";
	const string m_cszGoldKey		= "playerGold";
	const string m_cszHighScoreKey	= "playerHighScore";
	const string m_cszTotalCalKey	= "playerTotalCal";
	const string m_cszSkillIDKey	= "playerSkillID";
	const string m_cszIsClearKey	= "playerIsClear";

	/// <summary>
	/// The skill equipped at the start, the one SkillManager.ResetData stocks.
	/// </summary>
	const int m_ciStartSkillID = 1;

	private string	m_szName		= string.Empty;
	private int		m_iGold			= 0;
	private int		m_iHighScore	= 0;
	private int		m_iTotalCal		= 0;
	private int		m_iSkillID		= m_ciStartSkillID;
	private bool	m_bIsClear		= false;

	/// <summary>
	/// A profile exists once a name has been stored; ResetData removes it.
	/// </summary>
	public bool HasData()
	{
		return PlayerPrefs.HasKey(m_cszNameKey);
	}

	/// <summary>
	/// Values never stored keep their starting value.
	/// </summary>
	public void LoadData()
	{
		m_szName = PlayerPrefs.GetString(m_cszNameKey, m_szName);
		m_iGold = PlayerPrefs.GetInt(m_cszGoldKey, m_iGold);
		m_iHighScore = PlayerPrefs.GetInt(m_cszHighScoreKey, m_iHighScore);
		m_iTotalCal = PlayerPrefs.GetInt(m_cszTotalCalKey, m_iTotalCal);
		m_iSkillID = PlayerPrefs.GetInt(m_cszSkillIDKey, m_iSkillID);
		m_bIsClear = (1 == PlayerPrefs.GetInt(m_cszIsClearKey, m_bIsClear ? 1 : 0));
	}

	/// <summary>
	/// Back to a new player's profile, name included, and the stored keys removed.
	/// </summary>
	public void ResetData()
	{
		m_szName		= string.Empty;
		m_iGold			= 0;
		m_iHighScore	= 0;
		m_iTotalCal		= 0;
		m_iSkillID		= m_ciStartSkillID;
		m_bIsClear		= false;

		PlayerPrefs.DeleteKey(m_cszNameKey);
		PlayerPrefs.DeleteKey(m_cszGoldKey);
		PlayerPrefs.DeleteKey(m_cszHighScoreKey);
		PlayerPrefs.DeleteKey(m_cszTotalCalKey);
		PlayerPrefs.DeleteKey(m_cszSkillIDKey);
		PlayerPrefs.DeleteKey(m_cszIsClearKey);
	}

	public void SetName(string szName)
	{
		m_szName = szName;
		PlayerPrefs.SetString(m_cszNameKey, m_szName);
	}

	public string Name
	{
		get { return m_szName; }
	}

	public int Gold
	{
		get { return m_iGold; }
		set
		{
			m_iGold = value;
			PlayerPrefs.SetInt(m_cszGoldKey, m_iGold);
		}
	}

	public int HighScore
	{
		get { return m_iHighScore; }
		set
		{
			m_iHighScore = value;
			PlayerPrefs.SetInt(m_cszHighScoreKey, m_iHighScore);
		}
	}

	/// <summary>
	/// Calories of every finished round added up.
	/// </summary>
	public int TotalCal
	{
		get { return m_iTotalCal; }
		set
		{
			m_iTotalCal = value;
			PlayerPrefs.SetInt(m_cszTotalCalKey, m_iTotalCal);
		}
	}

	/// <summary>
	/// The total as the menu's calories label shows it: the number alone.
	/// </summary>
	public string TotalCalString
	{
		get { return m_iTotalCal.ToString(); }
	}

	public int SkillID
	{
		get { return m_iSkillID; }
		set
		{
			m_iSkillID = value;
			PlayerPrefs.SetInt(m_cszSkillIDKey, m_iSkillID);
		}
	}

	public bool IsClear
	{
		get { return m_bIsClear; }
		set
		{
			m_bIsClear = value;
			PlayerPrefs.SetInt(m_cszIsClearKey, m_bIsClear ? 1 : 0);
		}
	}
}
