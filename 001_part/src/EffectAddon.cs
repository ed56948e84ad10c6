/*
 * Loads a named object from Resources under Effect into m_obj; if none exists it logs a warning
 * and destroys this component.
 */
using UnityEngine;

public class EffectAddon: MonoBehaviour
{
    private Object m_obj;
	
	public delegate void UpdateFunction();
	
	public void SetParticle(string szName, float fStartOffset, float fKillTime)
	{
		m_obj = Resources.Load("Effect/" + szName);
		if(null == m_obj)
		{
			Debug.LogWarning("[EffectManager] get particle null "+szName);
			Destroy(this);
			return;
		}
	}

    void Update()
    {
		
    }
}
