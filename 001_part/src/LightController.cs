/*
 * Applies a MapSet's scene colours: camera background, ambient light, fog, the car light materials
 * and a light. Each colour comes from the set's member through GetColor at the set's Percentage.
 * With only a new set, the colours refresh every 0.8 seconds. After SetMap with an old set, they
 * blend from old to new over 1.5 seconds. The old set is then dropped, and periodic refreshes
 * resume.
 */
using UnityEngine;

public class LightController : MonoBehaviour
{
    private float  m_fNextTime = 0;
	private float  m_fLength = 0.0f;
	private float  m_fPercent = 0.0f;
    private float  m_fLerp = 0.0f;
    private MapSet m_oldSet = null, m_newSet = null;
	public Material m_carLightMeshMat = null, m_carLightMat = null;
	public Light m_light = null;
	void Update () 
	{
		// Nothing happens until SetMap supplies a new set.
		if(null == m_newSet) {
            return;
        }
		if(null == m_oldSet) {
            if(Time.time <= m_fNextTime) {
                return;
            }
            // The next time advances by a fixed step rather than from the current time. Starting
            // at 0, it refreshes once per frame until it catches up with Time.time.
            m_fNextTime += 0.8f;
            float fCurPercent = m_newSet.Percentage;
			
			// Effect
			Camera.main.backgroundColor = m_newSet.m_bgColor.GetColor(fCurPercent);
			RenderSettings.ambientLight = m_newSet.m_ambientColor.GetColor(fCurPercent);
			RenderSettings.fogColor = m_newSet.m_fogColor.GetColor(fCurPercent);
			m_carLightMat.color = m_newSet.m_carLightColor.GetColor(fCurPercent);
			// Only the mesh material is optional; the other targets must be assigned.
			if( null != m_carLightMeshMat ) {
				m_carLightMeshMat.color = m_newSet.m_carLightMeshColor.GetColor(fCurPercent);
			}
			m_light.color = m_newSet.m_lightColor.GetColor(fCurPercent);
        }
		else {
			float fNewPercent = m_newSet.Percentage;
			float fOldPercent = m_oldSet.Percentage;
			// The blend factor reaches 1 after 1.5 seconds. For example, at 60 frames per second
			// it rises by about 0.011 per frame.
			m_fLerp += Time.deltaTime / 1.5f;
						
			// Effect
			Camera.main.backgroundColor = Color.Lerp( m_oldSet.m_bgColor.GetColor(fOldPercent), 
				m_newSet.m_bgColor.GetColor(fNewPercent), m_fLerp );
			RenderSettings.ambientLight = Color.Lerp( m_oldSet.m_ambientColor.GetColor(fOldPercent), 
				m_newSet.m_ambientColor.GetColor(fNewPercent), m_fLerp );
			RenderSettings.fogColor = Color.Lerp( m_oldSet.m_fogColor.GetColor(fOldPercent), 
				m_newSet.m_fogColor.GetColor(fNewPercent), m_fLerp );
			m_carLightMat.color = Color.Lerp( m_oldSet.m_carLightColor.GetColor(fOldPercent), 
				m_newSet.m_carLightColor.GetColor(fNewPercent), m_fLerp );
			if( null != m_carLightMeshMat ) {
				m_carLightMeshMat.color = Color.Lerp( m_oldSet.m_carLightMeshColor.GetColor(fOldPercent), 
					m_newSet.m_carLightMeshColor.GetColor(fNewPercent), m_fLerp );
			}
			m_light.color = Color.Lerp( m_oldSet.m_lightColor.GetColor(fOldPercent), 
				m_newSet.m_lightColor.GetColor(fNewPercent), m_fLerp );
			
			// m_fNextTime is not reset here, so periodic refreshes resume on their existing
			// schedule.
			if( m_fLerp >= 1.0f ) {
            	m_oldSet = null;
			}
		}
	}

	/// <summary>
	/// Passing a null old set skips the blend and switches to the new set at the next periodic
	/// refresh.
	/// </summary>
	public void SetMap ( MapSet oldSet, MapSet newSet ) {
		m_oldSet = oldSet;
		m_newSet = newSet;
		m_fLerp = 0;
	}
}
