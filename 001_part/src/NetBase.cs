using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The client's message layer. No game server is reachable from this program, so it keeps the
/// registered messages and the joined services, and a sent message is only logged.
/// </summary>
public static class NetBase
{
	static Dictionary<short, MsgBase> m_dMessages = new Dictionary<short, MsgBase>();

	static List<int> m_listServices = new List<int>();

	/// <summary>
	/// A later message of the same type replaces the earlier one.
	/// </summary>
	public static void RegisterClientMessage(MsgBase msg)
	{
		m_dMessages[msg.m_sType] = msg;
	}

	public static void AddService(int iServiceNo)
	{
		if (!m_listServices.Contains(iServiceNo))
		{
			m_listServices.Add(iServiceNo);
		}
	}

	public static void LeaveService(int iServiceNo)
	{
		m_listServices.Remove(iServiceNo);
	}

	/// <summary>
	/// The session the account request carries.
	/// </summary>
	public static string GetAuthKey()
	{
		return NetProtocol.kC2L_ReqAcc.szSession;
	}

	public static void SendNCMessage(MsgBase msg)
	{
		msg.Log();
	}
}
