// Stand-in for the exercise bike and the tablet it is paired with (no device here): plain state that
// the start program and tests set, and that the Java stand-ins (BikeAPI, DorlaTrosAPI) report.
using System;
using System.Collections.Generic;

namespace AndroidStubs
{
	public static class BikeDevice
	{
		/// <summary>
		/// Bike button numbers as the sensor sends them, by eBikeButton name (BikeInput's table).
		/// </summary>
		private static readonly Dictionary<string, int> m_dicButtons = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
		{
			{ "STEM", 4 }, { "WHEEL", 5 }, { "L_BREAK", 7 }, { "R_BREAK", 6 }, { "BAR", 8 },
			{ "L_LEFT", 15 }, { "L_UP", 16 }, { "L_DOWN", 14 }, { "L_RIGHT", 13 },
			{ "R_LEFT", 11 }, { "R_UP", 12 }, { "R_DOWN", 10 }, { "R_RIGHT", 9 },
		};

		private static readonly Queue<int> m_kButtonEvents = new Queue<int>();

		/// <summary>Is the bike service app installed (BikeAPI.CheckService).</summary>
		public static bool ServiceInstalled = true;
		/// <summary>Status a started BikeAPI reports: 0, 1 connecting, 2 connected, 3 auth failed.</summary>
		public static int Status = 2;
		/// <summary>Wheel counts per reading (0..900 is BikeInput's range).</summary>
		public static int Speed = 0;
		/// <summary>Raw handlebar value (0..1023; BikeInput's default centre is 300).</summary>
		public static int Turn = 300;
		public static string BikeID = "BIKE0001";
		/// <summary>The tablet's id, as DorlaTrosAPI.GetUniqueID reports it.</summary>
		public static string UniqueID = "02:00:00:00:00:00";
		/// <summary>Magnet resistance last set by the game.</summary>
		public static int MagnetResist = 0;
		/// <summary>Is the magnet resistance under the game's control.</summary>
		public static bool SWControlMagnetResist = false;

		/// <summary>
		/// Queues a down then an up event for a bike button, by name (e.g. R_RIGHT) or by number.
		/// </summary>
		public static void Press(string szName)
		{
			int iNo;
			if(!m_dicButtons.TryGetValue(szName, out iNo) && !int.TryParse(szName, out iNo))
			{
				throw new ArgumentException("no bike button " + szName);
			}
			m_kButtonEvents.Enqueue((iNo << 8) | 1);
			m_kButtonEvents.Enqueue(iNo << 8);
		}

		/// <summary>
		/// The next queued button event, (number &lt;&lt; 8) | down, or 0 when none is left.
		/// </summary>
		internal static int NextButtonEvent()
		{
			if(m_kButtonEvents.Count == 0)
			{
				return 0;
			}
			return m_kButtonEvents.Dequeue();
		}

		internal static void ClearButtonEvents()
		{
			m_kButtonEvents.Clear();
		}

		/// <summary>
		/// Puts the bike and the tablet's Java side back as they were at power-on.
		/// </summary>
		public static void Reset()
		{
			ServiceInstalled = true;
			Status = 2;
			Speed = 0;
			Turn = 300;
			BikeID = "BIKE0001";
			UniqueID = "02:00:00:00:00:00";
			MagnetResist = 0;
			SWControlMagnetResist = false;
			m_kButtonEvents.Clear();
			DorlaTrosAPI.Reset();
			SpeechTaskManager.Reset();
		}
	}
}
