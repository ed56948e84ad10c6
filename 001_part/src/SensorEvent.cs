/// <summary>
/// Carries event and sensor IDs with one integer and one float value.
/// </summary>
public struct SensorEvent
{
	public int m_eEventID;
	public int m_eSensorID;
	public int m_iValue;
	public float m_fValue;
}
