using UnityEngine;

/// <summary>
/// The level's props: using one gives its type, the id of the skill it applies to the main player
/// (ZombieGameController.UseProp), or 0 for none.
/// </summary>
public class PropController : MonoBehaviour
{
	/// <summary>
	/// Skill id of each prop, indexed by prop id; set in the scene.
	/// </summary>
	public int[] m_ariPropType;

	public int UseProp(int iID)
	{
		if (null == m_ariPropType || iID < 0 || iID >= m_ariPropType.Length)
		{
			Debug.LogWarning("[PropController] no prop " + iID);
			return 0;
		}

		return m_ariPropType[iID];
	}
}
