/*
 * ColorSetter that writes its colour into the named material property. SetPercent does nothing
 * until a material is assigned, and SetMat pushes the current colour at once.
 */
using UnityEngine;

public class LightedMaterial : ColorSetter {
	public Material m_mat = null;
	public string m_szColorName = "_Color";

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}

	public void SetMat ( Material mat ){
		Debug.Log(m_mat);
		m_mat = mat;
		if( null != m_mat ) {
			m_mat.SetColor( m_szColorName, m_color );		
		}
	}
	
	public override void SetPercent ( float value ) {
		if( null != m_mat ) {
			base.SetPercent(value);
			m_mat.SetColor( m_szColorName, m_color );
		}
	}
}
