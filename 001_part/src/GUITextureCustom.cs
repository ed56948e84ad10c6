/*
 * Draws a texture with IMGUI, also in the editor, centred on the transform's local x and y read as
 * fractions of the screen, sized by m_rSize and m_fSize and rotated by m_fAngle around that
 * centre.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class GUITextureCustom : MonoBehaviour
{

	public bool m_bIsUpdate = false;
	
	public float m_fSize = 1.0f;
	public float m_fAngle = 0;

	public Rect m_rSize = new Rect();
	public Color m_color = Color.white;

	public Texture2D m_tex;
	public int m_iDepth = 0;
	public ScaleMode m_mode = ScaleMode.StretchToFill;
	
	private float m_fCenterX;
	private float m_fCenterY;
	private Rect m_rGUISize = new Rect();
	private Vector2 m_vPivot = new Vector2(0.0f, 0.0f);
	private Transform trans;

	void OnEnable()
	{
		trans = transform;
		// The centre is taken here and refreshed in Update only when m_bIsUpdate is set.
		m_fCenterX = trans.localPosition.x * Screen.width;
		m_fCenterY = trans.localPosition.y * Screen.height;
		m_vPivot.x = m_fCenterX;
		m_vPivot.y = m_fCenterY;
	}

	void Update()
	{
		if (m_bIsUpdate)
		{
			m_fCenterX = trans.localPosition.x * Screen.width;
			m_fCenterY = trans.localPosition.y * Screen.height;
			m_vPivot.x = m_fCenterX;
			m_vPivot.y = m_fCenterY;
		}

		m_rGUISize.width = m_fSize * m_rSize.width * Screen.width;
		m_rGUISize.height = m_fSize * m_rSize.height * Screen.height;
		// m_rSize x and y offset the rect in units of its own size: at 800 by 600, centre 0.5, 0.5
		// and m_rSize -0.5, -0.5, 0.25, 0.25 give a 200 by 150 rect at 300, 225, centred on the
		// pivot.
		m_rGUISize.x = m_rSize.x * m_rGUISize.width + m_fCenterX;
		m_rGUISize.y = m_rSize.y * m_rGUISize.height + m_fCenterY;
	}
	
	void OnGUI()
	{
		if (null != m_tex)
		{
			GUI.color = m_color;
			GUI.depth = m_iDepth;
			GUIUtility.RotateAroundPivot(m_fAngle, m_vPivot);
			GUI.DrawTexture(m_rGUISize, m_tex, m_mode);
            GUI.color = Color.white;
		}
	}

	public void destroy()
	{
		Destroy(gameObject);
	}
}
