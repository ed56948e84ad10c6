/*
 * ColorSetter that copies its colour onto a Light at Start and after every SetPercent.
 */
using UnityEngine;

public class LightedLight : ColorSetter {
	public Light m_light = null;

	// Use this for initialization
	protected override void Start () {
		base.Start();
		m_light.color = m_listColor[0];
	}
	
	public override void SetPercent ( float value ) {
		base.SetPercent(value);
		m_light.color = m_color;
	}
}
