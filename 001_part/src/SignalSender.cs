using UnityEngine;

/// <summary>
/// A list of receivers set in the scene (Health's heal, damage and die signals). Firing sends each
/// receiver's action as a message by name, without an argument, e.g. "OnPlayerDead" to the
/// player or "OnDead" to an enemy state. Serializable so that a copied enemy's signals point at
/// the copy's own objects.
/// </summary>
[System.Serializable]
public class SignalSender
{
	[System.Serializable]
	public class ReceiverItem
	{
		public GameObject receiver;
		public string action = "OnSignal";
	}

	public ReceiverItem[] receivers;

	/// <summary>
	/// sender is the component firing the signal; it is only named when a receiver is missing.
	/// </summary>
	public void SendSignals(MonoBehaviour sender)
	{
		if (null == receivers)
		{
			return;
		}

		foreach (ReceiverItem item in receivers)
		{
			if (null == item || null == item.receiver)
			{
				Debug.LogWarning("[SignalSender] " + sender + " has a receiver without an object");
				continue;
			}

			item.receiver.SendMessage(item.action);
		}
	}
}
