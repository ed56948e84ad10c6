using UnityEngine;

/// <summary>
/// Gold earned in a level. Sits beside ZombieGameController; Health reports every death here, and
/// a killed enemy's gold (NewAI.m_iGold) times fScoreMultRate is added and passed on to the HUD
/// through ZombieGameController.OnGetGold.
/// </summary>
public class GameScore : MonoBehaviour
{
	/// <summary>
	/// Set by Player from its gold skills and by the HUD from the combo; 1 means plain gold.
	/// </summary>
	public float fScoreMultRate = 1.0f;

	private int m_iScore = 0;

	public int Score
	{
		get { return m_iScore; }
	}

	/// <summary>
	/// Only an object carrying NewAI is an enemy with gold; the player's or a weak spot's death
	/// counts nothing. For example, gold 5 at a rate of 1.5 adds 8 (7.5 rounded).
	/// </summary>
	public void RegisterDeath(GameObject goDead)
	{
		NewAI ai = goDead.GetComponent<NewAI>();
		if (null == ai)
		{
			return;
		}

		int iAdd = Mathf.RoundToInt(ai.Gold * fScoreMultRate);
		m_iScore += iAdd;

		Main.g_gameController.OnGetGold(m_iScore, iAdd, fScoreMultRate);
	}
}
