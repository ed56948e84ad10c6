// Stand-in for the tablet system's Java class dorlatros.api.DorlaTrosAPI (outside code, no device
// here): the tablet's id, its event queue (system ready at power-on) and its main menu.
using System.Collections.Generic;

namespace AndroidStubs
{
	public class DorlaTrosAPI
	{
		private static readonly Queue<int> m_kEvents = new Queue<int>(new int[]{ 1 });

		/// <summary>Is the tablet's main menu shown.</summary>
		public static bool MainMenuShown { get; private set; } = true;

		public static string GetUniqueID()
		{
			return BikeDevice.UniqueID;
		}

		/// <summary>
		/// The next system event (1 = system ready), or 0 when none is left.
		/// </summary>
		public static int GetEvent()
		{
			if(m_kEvents.Count == 0)
			{
				return 0;
			}
			return m_kEvents.Dequeue();
		}

		public static void HideMainMenu()
		{
			MainMenuShown = false;
			JavaRegistry.Write("Tablet: main menu hidden");
		}

		public static void DisplayMainMenu()
		{
			MainMenuShown = true;
			JavaRegistry.Write("Tablet: main menu shown");
		}

		internal static void Reset()
		{
			m_kEvents.Clear();
			m_kEvents.Enqueue(1);
			MainMenuShown = true;
		}
	}
}
