// Stand-in for UnityEngine.Application (the engine is not available here): level loading at the
// end of the frame, the data paths, and Quit/OpenURL, which are reported (after Quit the player
// runs no more frames).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static readonly List<LogCallback> s_lLogCallbacks = new List<LogCallback>();
		private static string s_szLoadedLevelName = string.Empty;

		/// <summary>True once the code has called Quit (the player ends its run).</summary>
		public static bool QuitRequested { get; private set; }

		/// <summary>Every address the code has asked to open, in order.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string loadedLevelName
		{
			get { return s_szLoadedLevelName; }
		}

		public static bool isLoadingLevel
		{
			get { return Engine.s_szPendingLevel != null; }
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Engine.PersistentDataPath);
				return Engine.PersistentDataPath;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(Engine.RootPath, "StreamingAssets"); }
		}

		public static void LoadLevel(string szName)
		{
			Engine.RequestLevel(szName);
		}

		public static void Quit()
		{
			QuitRequested = true;
			System.Console.WriteLine("[player] Application.Quit");
		}

		public static void OpenURL(string szUrl)
		{
			OpenedURLs.Add(szUrl);
			System.Console.WriteLine("[player] Application.OpenURL " + szUrl);
		}

		public static void RegisterLogCallback(LogCallback handler)
		{
			s_lLogCallbacks.Clear();
			if (handler != null)
			{
				s_lLogCallbacks.Add(handler);
			}
		}

		internal static void SendLog(string szCondition, string szStack, LogType type)
		{
			foreach (LogCallback cb in s_lLogCallbacks.ToArray())
			{
				cb(szCondition, szStack, type);
			}
		}

		internal static void SetLoadedLevel(string szName)
		{
			s_szLoadedLevelName = szName;
		}

		internal static void Reset()
		{
			QuitRequested = false;
			OpenedURLs.Clear();
			s_szLoadedLevelName = string.Empty;
		}
	}
}
