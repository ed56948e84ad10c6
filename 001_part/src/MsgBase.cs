using UnityEngine;

/// <summary>
/// Base of every protocol message: the type number NetBase keeps it by, set in each message's
/// constructor, and a log of its contents.
/// </summary>
public class MsgBase
{
	public short m_sType;

	/// <summary>
	/// Messages that do not log their own fields log their class and type number.
	/// </summary>
	public virtual void Log()
	{
		Debug.Log("[" + GetType().Name + "] m_sType " + m_sType);
	}
}
