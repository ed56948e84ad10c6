// Stand-in for the device's Java class loader (no Android here): maps each Java class name the game
// reaches to the small C# class that plays it, and carries the hook through which the Java side
// reports what a user would see on the device.
using System;
using System.Collections.Generic;

namespace AndroidStubs
{
	public static class JavaRegistry
	{
		private static readonly Dictionary<string, Type> m_dicClasses = new Dictionary<string, Type>()
		{
			{ "dorlatro/bike/unity/BikeAPI", typeof(BikeAPI) },
			{ "dorlatro/login/unity/LoginAPI", typeof(LoginAPI) },
			{ "dorlatros/api/DorlaTrosAPI", typeof(DorlaTrosAPI) },
			{ "focus/game/libbtandroid/SpeechTaskManager", typeof(SpeechTaskManager) },
			{ "focus/game/libbtandroid/SpeechUploadInfo", typeof(SpeechUploadInfo) },
		};

		/// <summary>
		/// Where the Java side writes what a user would see (lobby opened, resistance changed).
		/// The engine sets it to Debug.Log; when unset, lines go to the console.
		/// </summary>
		public static Action<string> Log;

		/// <summary>
		/// The class registered under a Java name written with '/' or '.', or null when the device
		/// has no such class.
		/// </summary>
		public static Type Find(string szJavaName)
		{
			Type kType;
			if(szJavaName != null && m_dicClasses.TryGetValue(szJavaName.Replace('.', '/'), out kType))
			{
				return kType;
			}
			return null;
		}

		/// <summary>
		/// The Java name (with '/') of a registered class, or null.
		/// </summary>
		public static string NameOf(Type kType)
		{
			foreach(KeyValuePair<string, Type> kPair in m_dicClasses)
			{
				if(kPair.Value == kType)
				{
					return kPair.Key;
				}
			}
			return null;
		}

		internal static void Write(string szLine)
		{
			if(Log != null)
			{
				Log(szLine);
			}
			else
			{
				Console.WriteLine(szLine);
			}
		}
	}
}
